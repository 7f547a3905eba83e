/*
 * Fireball hanging radius units below pivotPt and swinging ±0.8 rad with a period of 76π (about
 * 239) frames. It starts straight below the pivot at frame 0.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SpaceTennis.Misc;

namespace SpaceTennis.LevelObjects
{
    public class FireballPendulum : Fireball
    {
        int frame;

        Vector2 pivotPt;
        int radius;

        public FireballPendulum(bool isFire, Point pivotPt, int radius)
            : base(isFire)
        {
            frame = 0;
            this.pivotPt = new Vector2(pivotPt.X, pivotPt.Y);
            this.radius = radius;
        }

        public override Vector2 updatePosition()
        {
            frame++;

            float rotation = ((float)Math.Sin(frame / 38f) *0.8f);
            Vector2 pt = Vector2.Transform(new Vector2(0, radius), Matrix.CreateRotationZ(rotation));
            return pt + pivotPt;
        }
    }
}
