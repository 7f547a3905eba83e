/*
 * Keeps a fixed pool of 35 exhaust particles that are reseeded instead of reallocated. The first
 * Update only creates and seeds the pool. Later calls fade every particle by its own rate, move
 * the live ones, and reseed faded ones at the exhaust point while generateNewParticles is true.
 * Draw expects an open SpriteBatch: it switches the batch to additive blending for the particles,
 * then reopens it with default settings.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using SpaceTennis.Misc;

namespace SpaceTennis.FieldOfView
{
    public class ShipExhaustParticles
    {
        /// <summary>
        /// Fields are changed through particles[i], which updates the array element itself rather
        /// than a copy of this struct.
        /// </summary>
        private struct EngineParticle//full public eccentricity, for convenience of calling
        {
            public Vector2 position, deltaPositionPerFrame;
            public float alpha, deltaAlphaPerFrame;
        }

        private const int numberOfParticles = 35;
        private EngineParticle[] particles;

        public void Update(GameTime gameTime, Vector2 particleDirectionVector, Vector2 exhaustPoint, bool generateNewParticles)
        {
            if (particles == null)
            {

                particles = new EngineParticle[numberOfParticles];
                for (int i = 0; i < particles.Length; ++i)
                {
                    particles[i] = new EngineParticle();
                    generateNewParticleAt(i, particleDirectionVector, exhaustPoint);
                }

                return;
            }

            for (int i = 0; i <  particles.Length; ++i)
            {
                particles[i].alpha -= particles[i].deltaAlphaPerFrame;
                // Faded particles stay still, so with generation off the whole exhaust dies out
                // within about 6 to 19 updates.
                if (particles[i].alpha <= 0)
                {
                    if(generateNewParticles)
                        generateNewParticleAt(i, particleDirectionVector, exhaustPoint);
                    continue;
                }

                particles[i].position += particles[i].deltaPositionPerFrame;
            }

            return;
        }

        private void generateNewParticleAt(int i, Vector2 particleDirectionVector, Vector2 exhaustPoint)
        {
            // Both vectors are struct copies, so normalising and offsetting them leaves the
            // caller's values unchanged.
            particleDirectionVector.Normalize();
            Vector2 transverseVector = Vector2.Transform(particleDirectionVector, Matrix.CreateRotationZ((float)(Math.PI / 2)));
            transverseVector.Normalize();

            // Next excludes its upper bound, so the sideways offset is -5 to 4 pixels, the fade
            // step 14/255 to 44/255, and the speed 2 to 4 pixels per update.
            exhaustPoint += transverseVector * StaticUtilities.getRNG().Next(-5, 5);

            particles[i].position = exhaustPoint;
            particles[i].alpha = 1;
            particles[i].deltaAlphaPerFrame = StaticUtilities.getRNG().Next(14, 45) / 255.0f;
            particles[i].deltaPositionPerFrame = particleDirectionVector * StaticUtilities.getRNG().Next(2, 5);
        }

        public void Draw(SpriteBatch sb, Color particleColour)
        {
            if (particles == null)
                return;

            sb.End();
            sb.Begin(SpriteSortMode.BackToFront, BlendState.Additive);
            
            for (int i = 0; i < particles.Length; ++i)
                sb.Draw(WorldSpriteHashtable.GetSprite("ship-engineparticle"), new Rectangle((int)particles[i].position.X, (int)particles[i].position.Y, 15, 15), particleColour * particles[i].alpha);

            sb.End();
            sb.Begin();

            return;
        }
    }
}
