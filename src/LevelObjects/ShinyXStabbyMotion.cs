/*
 * An invisible level object whose only job is to advance a static frame counter each update;
 * ShinyXBlock reads it through getOffsetForFrame.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SpaceTennis.FieldOfView;
using SpaceTennis.Misc;

namespace SpaceTennis.LevelObjects
{
    public class ShinyXStabbyMotion : SpaceRendererAbsoluteObject
    {
        private static int frame;

        /// <summary>
        /// Resets the shared counter, so creating an instance restarts the stab cycle for every
        /// block.
        /// </summary>
        public ShinyXStabbyMotion()
        {
            frame = 0;
        }

        public override void Update(GameTime gameTime, bool isCollidedWithShip)
        {
            frame++;
        }

        public override Point getDrawPointInSegment()
        {
            return new Point(0, 0);
        }

        public override Rectangle getCollisionRectInSegment()
        {
            return new Rectangle(0, 0, 0, 0);
        }

        public override void Draw(SpriteBatch sb, Point drawPoint)
        {
        }

        public static float getOffsetForFrame()
        {
            // Ranges from -21 to 21, with a period of about 2π × 3 ≈ 19 updates.
            return (float)Math.Sin(frame / 3f) * 21f;
        }
    }
}
