/*
 * Fireball swinging the radius vector through a half turn about radiusCenter and back. The angle
 * is π/2 + (π/2)·sin(frame/28), which ranges from 0 to π over a period of 56π (about 176) frames.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SpaceTennis.Misc;

namespace SpaceTennis.LevelObjects
{
    public class FireballHalfCircle : Fireball
    {
        int frame;
        Vector2 radius;
        Point radiusCenter;
        public FireballHalfCircle(bool isFire, Point center, Vector2 radius)
            : base (isFire)
        {
            this.radius = radius;
            this.radiusCenter = center;
        }

        public override Vector2 updatePosition()
        {
            frame++;
            float rotation = (float)Math.Sin(frame/28f) * 1.57079633f + 1.57079633f;
            Vector2 scaled = Vector2.Transform(radius, Matrix.CreateRotationZ(rotation));
            return new Vector2(scaled.X + radiusCenter.X, scaled.Y + radiusCenter.Y);
        }
    }
}
