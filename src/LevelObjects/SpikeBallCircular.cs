/*
 * A spike ball that orbits its centre point at a fixed radius, turning speed degrees per frame
 * (0.5 by default) using the frame count kept by SpikeBall.
 */
using Microsoft.Xna.Framework;

namespace SpaceTennis.LevelObjects
{
    public class SpikeBallCircular : SpikeBall
    {
        private int radius;
        private float speed;

        public SpikeBallCircular(Point centrePoint, int frameOverride, int radius, float speed)
            : base(centrePoint, frameOverride)
        {
            this.radius = radius;
            this.speed = speed;
        }

        public SpikeBallCircular(Point centrePoint, int frameOverride, int radius)
            : this(centrePoint, frameOverride, radius, 0.5f) { }

        protected override Point getOffsetFromCentrePoint()
        {
            Vector2 start = new Vector2(radius, 0);
            // For example, with radius 100, speed 0.5 and frame 180 the angle is 90 degrees and
            // the offset is (0, 100); one orbit takes 720 frames.
            Vector2 rotated = Vector2.Transform(start, Matrix.CreateRotationZ(MathHelper.ToRadians(frame * speed)));

            return new Point((int)rotated.X, (int)rotated.Y);
        }
    }
}
