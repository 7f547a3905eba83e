/*
 * Runs a collectible health pickup that glows and sheds rising sparks until the ship touches it,
 * then credits the renderer with a health dot, plays a sound and lets its glow and remaining
 * sparks fade out. Update steps the particle pool and the frame counter, which Draw uses for the
 * pulsing glow while intact and for the fade after pickup. Draw switches the sprite batch to
 * additive blending and restarts it with default settings before returning, so it must be called
 * while the batch is already begun.
 */
using System;
using SpaceTennis.FieldOfView;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SpaceTennis.Audio;
using SpaceTennis.Misc;

namespace SpaceTennis.LevelObjects
{
    public class HealthDot : SpaceRendererObject
    {
        private bool isIntact;
        private Point centrePoint;
        private int frame;
        private Particle[] particles;

        public HealthDot(Point centrePoint)
        {
            isIntact = true;
            this.centrePoint = centrePoint;
            this.frame = 0;

            // Fixed pool of nine particles; a default struct has frame and maxFrames both 0, which
            // marks a slot as free and undrawn.
            particles = new Particle[9];
        }

        public override void Update(GameTime gameTime, bool isCollidedWithShip)
        {
            // Particles keep moving after pickup, so sparks already in flight finish their rise.
            updateParticles();

            frame++;

            if (!isIntact)
                return;

            // A spark is requested every 5 frames; if all nine slots are busy, none is added.
            if (frame % 5 == 0)
                makeNewParticle();

            if (isCollidedWithShip)
            {
                // Resetting frame starts the fade timer used in Draw.
                frame = 0;
                isIntact = false;
                linkedSegment.getLinkedRenderer().addHealthDot();
                MusicHandler.playSoundEffect("healthdotpickup");
            }
        }

        public override Point getDrawPointInSegment()
        {
            return centrePoint;
        }

        public override Rectangle getCollisionRectInSegment()
        {
            return new Rectangle(centrePoint.X - 15, centrePoint.Y - 15, 30, 30);
        }

        public override void Draw(SpriteBatch sb, Point drawPoint)
        {
            int modulation = 0;
            if (isIntact)
            {
                float modulationFactor = (float)Math.Sin(frame / 10.0f);
                modulation = (int)(modulationFactor * 8);

                sb.Draw(WorldSpriteHashtable.GetSprite("healthdot"), new Rectangle(drawPoint.X, drawPoint.Y, 38, 38), null, new Color(220, 220, 220), 0, new Vector2(20, 19), SpriteEffects.None, 0);
            }
            sb.End();
            sb.Begin(SpriteSortMode.BackToFront, BlendState.Additive);

            float intensity = 1.0f;
            if (!isIntact)
                intensity -= 0.04f * frame;
            if(intensity > 0.0f)
                sb.Draw(WorldSpriteHashtable.GetSprite("bullethellglow"), new Rectangle(drawPoint.X, drawPoint.Y, 75 + modulation, 75 + modulation), null, new Color(160, 50, 50) * intensity, 0, new Vector2(47, 47), SpriteEffects.None, 0);

            drawParticles(sb, drawPoint);

            sb.End();
            sb.Begin();
        }

        private void updateParticles()
        {
            for(int i=0; i<particles.Length; i++)
            {
                // A particle stops advancing once frame reaches maxFrames, which frees its slot
                // for makeNewParticle.
                if (particles[i].frame != particles[i].maxFrames)
                {
                    particles[i].frame++;
                    particles[i].offset.Y -= particles[i].ySpeed;
                }
            }
        }

        private void drawParticles(SpriteBatch sb, Point drawPt)
        {
            for (int i = 0; i < particles.Length; i++)
            {
                if (particles[i].frame != particles[i].maxFrames)
                {
                    // Skips slots never used, where maxFrames is 0 and the alpha formula would
                    // divide by zero.
                    if (particles[i].maxFrames != 0)
                    {
                        // Alpha follows half a sine wave, rising from 0 to full at mid-life and
                        // back to 0; a 40-frame spark is brightest at frame 20.
                        float aFactor = (float)Math.Sin(1.0f * particles[i].frame * MathHelper.Pi / particles[i].maxFrames);
                        sb.Draw(WorldSpriteHashtable.GetSprite("bullethellglow"), new Rectangle(drawPt.X + (int)particles[i].offset.X, drawPt.Y + (int)particles[i].offset.Y, particles[i].size, particles[i].size), null, new Color(255, 180, 180) * aFactor, 0, new Vector2(47, 47), SpriteEffects.None, 0);
                    }
                }
            }
        }

        private void makeNewParticle()
        {
            for(int i=0; i<particles.Length; i++)
            {
                if(particles[i].frame >= particles[i].maxFrames)
                {
                    particles[i].frame = 0;
                    // Random upper bounds are exclusive: lives of 20 to 54 frames, sizes of 7 to
                    // 11 pixels, a rise of 0.5 to 1.5 pixels per frame, and a start offset of -15
                    // to 14 across and -5 to 14 down.
                    particles[i].maxFrames = StaticUtilities.getRNG().Next(20,55);
                    particles[i].size = StaticUtilities.getRNG().Next(7,12);
                    particles[i].ySpeed = 0.25f * StaticUtilities.getRNG().Next(2,7);
                    particles[i].offset = new Vector2(StaticUtilities.getRNG().Next(-15,15), StaticUtilities.getRNG().Next(-5, 15));
                    break;
                }
            }
        }

        struct Particle
        {
            public Vector2 offset;
            public float ySpeed;
            public int size;
            public int maxFrames;
            public int frame;
        }
    }
}
