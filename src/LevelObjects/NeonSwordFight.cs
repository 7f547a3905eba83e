/*
 * One of a mirrored pair of swords that thrust toward each other and clash. The handle slides out
 * from a centre while the blade tilts, following one half of a sine wave; the left sword negates
 * both.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using SpaceTennis.Audio;

namespace SpaceTennis.LevelObjects
{
    public class NeonSwordFight: NeonSwordBase
    {
        private const float sinDivisor = 17f;
        
        private int frame;
        private Point centrePt;
        private bool isLeft;

        public NeonSwordFight(Point centrePt, bool isLeft)
        {
            this.centrePt = centrePt;
            frame = 0;
            this.isLeft = isLeft;
        }

        public override void Update(GameTime gameTime, bool isCollidedWithShip)
        {
            frame++;
            float offsetRaw = (float)Math.Sin(frame / sinDivisor);
            float offset = offsetRaw * 160 + 80;
            float rotate = 0.5f - offsetRaw * 0.6f;
            if (isLeft)
            {
                offset *= -1;
                rotate *= -1;
            }
            rotation = -MathHelper.PiOver2 - rotate;
            // The reset at frame 54 (π × 17 ≈ 53.4) keeps offsetRaw near 0 to 1, so the offset
            // runs 80 to 240 px and the tilt 0.5 to -0.1 rad; only the left sword plays the clang,
            // once per cycle.
            if (frame > MathHelper.Pi * sinDivisor)
            {
                frame = 0;
                if (isLeft)
                    MusicHandler.playSoundEffect("swordclang");
            }
            handlePt = new Vector2(centrePt.X + offset, centrePt.Y);
            base.Update(gameTime, isCollidedWithShip);
        }
    }
}
