/*
 * Fireball circling 35 units around a centre that moves by speed every frame. It turns 0.2 rad per
 * frame, about 31 frames per turn, from a random whole-degree start angle of 0 to 359.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SpaceTennis.Misc;

namespace SpaceTennis.LevelObjects
{
    public class FireballSpinningComet : Fireball
    {
        Vector2 fireballCenterPt;
        Vector2 fireballCenterDelta;

        float rotation;

        public FireballSpinningComet(bool isFire, Vector2 centerPoint, Vector2 speed)
            : base (isFire)
        {
            fireballCenterPt = centerPoint;
            fireballCenterDelta = speed;

            rotation = MathHelper.ToRadians(StaticUtilities.getRNG().Next(360));
        }

        public override Vector2 updatePosition()
        {
            rotation += 0.2f;
            fireballCenterPt += fireballCenterDelta;


            Vector2 pt = Vector2.Transform(new Vector2(0, 35), Matrix.CreateRotationZ(rotation));
            return fireballCenterPt + pt;
        }
    }
}
