/*
 * Fireball orbiting circleCentrePt at distance radius, turning rotationDelta radians per frame.
 * Rotation 0 is directly above the centre, and on screen, with y pointing down, a positive delta
 * moves it clockwise.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SpaceTennis.Misc;

namespace SpaceTennis.LevelObjects
{
    public class FireballCircular : Fireball
    {
        float rotation;
        float rotationDelta;

        int radius;

        Point circleCentrePt;
        public FireballCircular (bool isFire, Point centrePt, float startRotation, float rotationDelta, int radius)
            : base (isFire)
        {
            this.rotationDelta = rotationDelta;
            rotation = startRotation;

            this.radius = radius;
            circleCentrePt = centrePt;
        }

        public override Vector2 updatePosition()
        {
            rotation += rotationDelta;

            Vector2 pt = Vector2.Transform(new Vector2(0, -radius), Matrix.CreateRotationZ(rotation));
            return new Vector2(pt.X + circleCentrePt.X, pt.Y + circleCentrePt.Y);
        }
    }
}
