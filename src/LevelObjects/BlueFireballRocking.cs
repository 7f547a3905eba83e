/*
 * Blue fireball rocking like a bob hung 400 units above centerRadius, swinging ±0.32 radians.
 * Subtracting 400 puts the bottom of the arc exactly at centerRadius, and the frame argument sets
 * the starting phase.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SpaceTennis.Misc;

namespace SpaceTennis.LevelObjects
{
    public class BlueFireballRocking : BlueFireball
    {
        int frame;

        Point centerRadius;
        public BlueFireballRocking(Point centerRadius, int frame)
            : base()
        {
            this.frame = frame;
            this.centerRadius = centerRadius;
        }

        public override Vector2 updatePosition()
        {
            frame ++;
            float rotation = (float)Math.Sin(frame / 30f) *0.32f;
            Vector2 pt = Vector2.Transform(new Vector2(0, 400), Matrix.CreateRotationZ(rotation));
            return new Vector2(centerRadius.X + pt.X, centerRadius.Y + pt.Y - 400);
        }
    }
}
