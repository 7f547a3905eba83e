/*
 * Base for objects with a direct renderer link; damageShip forwards to that renderer, so
 * linkedRenderer must be set first.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SpaceTennis.FieldOfView
{
    public abstract class SpaceRendererAbsoluteObject : SpaceRendererObject
    {
        public SpaceRenderer linkedRenderer;//specific to an absolute object

        protected override void damageShip()
        {
            linkedRenderer.damageShip();
        }
    }
}
