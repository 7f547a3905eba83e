/*
 * A spike ball that swings horizontally up to 140 pixels either side of its centre, completing a
 * full cycle about every 283 frames (45 × 2π).
 */
using System;
using Microsoft.Xna.Framework;
using SpaceTennis.FieldOfView;

namespace SpaceTennis.LevelObjects
{
    public class SpikeBallWall : SpikeBall
    {
        public SpikeBallWall(Point centrePoint, int frameOverride)
            : base(centrePoint, frameOverride) { }

        protected override Point getOffsetFromCentrePoint()
        {
            int xMovement = (int)(Math.Sin(frame / 45.0f) * 140);
            return new Point(xMovement, 0);
        }
    }
}
