/*
 * Blue fireball tracing a figure-eight around centerRadius. x swings ±170 with a period of 64π
 * (about 201) frames, and y swings ±80 at twice that rate, so one full figure takes about 201
 * frames.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SpaceTennis.Misc;

namespace SpaceTennis.LevelObjects
{
    public class BlueFireballFigure8 : BlueFireball
    {
        int frame;

        Point centerRadius;
        public BlueFireballFigure8(Point centerRadius)
            : base ()
        {
            frame = 0;
            this.centerRadius = centerRadius;
        }

        public override Vector2 updatePosition()
        {
            frame++;
            float x = (float)Math.Sin(frame / 32f) * 170;
            float y = (float)Math.Sin(frame / 16f) * 80;

            return new Vector2(centerRadius.X + x, centerRadius.Y + y);
        }
    }
}
