/*
 * Base class for moving fireball hazards. Each Update asks the subclass's updatePosition for the
 * next centre, emits a fading glow trail pointing back along the motion, and damages the ship when
 * a radius-39 circle around the previous centre touches the ship rectangle. The isFire flag picks
 * one of two sprite and colour sets, which subclass constructors may overwrite, and only fire-type
 * balls play the impact sound.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SpaceTennis.Misc;

namespace SpaceTennis.LevelObjects
{
    /// <summary>
    /// Replacement for old "Sun".
    /// </summary>
    public abstract class Fireball : SpaceTennis.FieldOfView.SpaceRendererObject
    {
        protected Texture2D fireballTex;
        protected Color glowColour;

        protected Color particleGlowColour;

        float rotation;

        protected Vector2 centrePt;

        bool isFire;
        struct FireParticle
        {
            public Vector2 position;
            public Vector2 speed;
            public float alpha;
        }
        /// <summary>
        /// Ring buffer of 13 trail particles, where newParticleIndex is the next slot to overwrite,
        /// so the oldest particle is always the one reused.
        /// </summary>
        FireParticle[] particles;
        int newParticleIndex;
        int frameToNewParticle;

        public Fireball(bool isFire)
            : base()
        {
            particles = new FireParticle[13];
            this.isFire = isFire;

            newParticleIndex = 0;
            frameToNewParticle = 0;

            rotation = 0;

            if (isFire)
            {
                fireballTex = WorldSpriteHashtable.GetSprite("fireball1");
                glowColour = new Color(70, 35, 30);
                particleGlowColour = new Color(240, 120, 60);
            }
            else
            {
                fireballTex = WorldSpriteHashtable.GetSprite("fireball2");
                glowColour = new Color(50, 50, 65);
                particleGlowColour = new Color(150, 150, 200);
            }
        }

        public abstract Vector2 updatePosition();

        public override void Update(GameTime gameTime, bool isCollidedWithShip)
        {
            //dam ship
            if (isCollidedWithShip)
            {
                if (StaticUtilities.circleIntersectsWithRect(new Point((int)centrePt.X, (int)centrePt.Y), 39, shipIntersectionRect))
                {
                    damageShip();

                    if (isFire)
                    {
                        linkedSegment.getLinkedRenderer().playSunImpact();
                    }
                }
            }

            rotation -= 0.07f;

            Vector2 pt = updatePosition();

            //particles
            for (int i = 0; i < particles.Length; i++)
            {
                particles[i].position += particles[i].speed;
                // Alpha falls 0.024 per frame, but a slot is reused after 13 × 2 = 26 frames, when
                // its alpha is about 1 - 0.624 = 0.376.
                particles[i].alpha -= 0.024f;
                if (particles[i].alpha < 0)
                {
                    particles[i].alpha = 0;
                }
            }

            frameToNewParticle++;
            // Because the counter resets only after exceeding 1, a particle spawns on every second
            // Update.
            if (frameToNewParticle > 1)
            {
                frameToNewParticle = 0;
                //generate new particle
                Vector2 dir = pt - centrePt;
                // The particle starts 25 units from the old centre toward the new one, turned by a
                // random whole-degree offset from -40 to 39.
                Vector2 particlePos = dir; particlePos.Normalize(); particlePos *= 25;
                int magicDiff = StaticUtilities.getRNG().Next(-40, 40);
                particlePos = Vector2.Transform(particlePos, Matrix.CreateRotationZ(MathHelper.ToRadians(magicDiff)));
                particles[newParticleIndex].position = particlePos + centrePt;

                // Its speed is 0.7 of this frame's movement reversed, so the trail drifts
                // backwards from the direction of travel.
                dir *= -0.7f;
                particles[newParticleIndex].speed = dir;

                particles[newParticleIndex].alpha = 1f;
                newParticleIndex = (newParticleIndex + 1) % particles.Length;
            }

            // Stored last, so the collision test and the particle direction above both use the
            // previous frame's centre.
            centrePt = pt;
        }

        /// <summary>
        /// The draw point is the segment origin, and Draw adds centrePt itself.
        /// </summary>
        public override Point getDrawPointInSegment()
        {
            return new Point(0, 0);
        }

        public override Rectangle getCollisionRectInSegment()
        {
            return new Rectangle((int)centrePt.X - 40, (int)centrePt.Y - 40, 80, 80);
        }

        public override void Draw(SpriteBatch sb, Point drawPoint)
        {
            Point pt = new Point(drawPoint.X + (int)centrePt.X, drawPoint.Y + (int)centrePt.Y);
            sb.Draw(fireballTex, new Rectangle(pt.X, pt.Y, 90, 90),
                null, Color.White, rotation, new Vector2(45, 45), SpriteEffects.None, 0);

            // Ends the caller's batch and restarts it with additive blending for the halo and
            // particles, then restarts it with default settings at the end. Draw therefore needs a
            // batch already begun and leaves one begun.
            sb.End();
            sb.Begin(SpriteSortMode.BackToFront, BlendState.Additive);

            sb.Draw(WorldSpriteHashtable.GetSprite("bullethellglow"), new Rectangle(pt.X, pt.Y, 150, 150),
                null, new Color(glowColour.R, glowColour.G, glowColour.B),
                0, new Vector2(46, 47), SpriteEffects.None, 0);

            for (int i = 0; i < particles.Length; i++)
            {
                sb.Draw(WorldSpriteHashtable.GetSprite("bullethellglow"), new Rectangle(
                    drawPoint.X + (int)particles[i].position.X,
                    drawPoint.Y + (int)particles[i].position.Y, 70, 70), 
                    null, particleGlowColour * particles[i].alpha, 0, new Vector2(46, 47), SpriteEffects.None, 0);
            }
            sb.End();
            sb.Begin();
        }
    }
}
