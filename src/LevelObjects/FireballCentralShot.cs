/*
 * Fireball spiralling around fireballCenter: the radius vector turns 0.013 rad per frame while its
 * length pulses from 0.09 to 1.09 times its original length and back.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SpaceTennis.Misc;

namespace SpaceTennis.LevelObjects
{
    public class FireballCentralShot : Fireball
    {
        const float speed = 0.013f;
        Point fireballCenter;
        Vector2 radius;
        float radiusPosition;
        public FireballCentralShot(bool isFire, Point centerPt, Vector2 radius)
            : base (isFire)
        {
            this.fireballCenter = centerPt;
            this.radius = radius;
            this.radiusPosition = 0;
        }

        public override Vector2 updatePosition()
        {
            radius = Vector2.Transform(radius, Matrix.CreateRotationZ(speed));
            // radiusPosition wraps every 1/0.013 ≈ 77 frames, and SmoothStep folded at 1 rises to
            // 1 at 0.5, then falls back to 0. For example, 0.25 gives 2·(3·0.0625 - 2·0.015625) =
            // 0.3125, plus 0.09 gives 0.4025.
            radiusPosition = (radiusPosition + speed) % 1;
            float factor = MathHelper.SmoothStep(0, 2, radiusPosition);
            if (factor > 1)
            {
                factor = 2f - factor;
            }
            factor += 0.09f;

            Vector2 scaled = radius * factor;
            return new Vector2(scaled.X + fireballCenter.X, scaled.Y + fireballCenter.Y);
        }
    }
}
