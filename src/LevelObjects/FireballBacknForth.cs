/*
 * Fireball sliding along x at fixed height Y, where x = 250 + 240·sin(frame/45) sweeps 10 to 490
 * over 90π (about 283) frames, with frameStart setting the phase.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SpaceTennis.Misc;

namespace SpaceTennis.LevelObjects
{
    public class FireballBacknForth : Fireball
    {
        int frame;
        int Y;
        public FireballBacknForth(bool isFire, int Y, int frameStart)
            : base (isFire)
        {
            frame = frameStart;

            this.Y = Y;
        }

        public override Vector2 updatePosition()
        {
            frame++;
            return new Vector2((float)Math.Sin(frame/45f)*240 + 250, Y);
        }
    }
}
