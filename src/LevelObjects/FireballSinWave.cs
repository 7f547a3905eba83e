/*
 * Fireball drifting deltaX along x each frame from its start X, because Fireball.Update stores
 * each returned point as centrePt. y waves 80 either side of 320, and the sign of deltaX flips the
 * wave.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SpaceTennis.Misc;

namespace SpaceTennis.LevelObjects
{
    public class FireballSinWave : Fireball
    {
        int frame;

        float deltaX;
        public FireballSinWave(bool isFire, int X, float deltaX, int frameStart)
            : base(isFire)
        {
            frame = frameStart;
            centrePt.X = X;

            this.deltaX = deltaX;
        }

        public override Vector2 updatePosition()
        {
            frame = frame + 1;
            return new Vector2(centrePt.X + deltaX, (float)Math.Sin(frame/15f) * 80 * Math.Sign(deltaX) + 320);
        }
    }
}
