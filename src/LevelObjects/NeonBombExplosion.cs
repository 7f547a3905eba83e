/*
 * A one-shot neon burst at an impact point: every 10 frames it launches a ring of eight particles
 * outward from the centre, and after frame 60 it stops updating and drawing. Particles live in a
 * fixed 16-slot array holding two rings, each new ring overwriting the one from 20 frames earlier.
 * It has an empty collision box.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SpaceTennis.Misc;
using Microsoft.Xna.Framework.Content;

namespace SpaceTennis.LevelObjects
{
    public class NeonBombExplosion: NeonObject
    {
        private const int maxFrame = 60;
        private Point centrePoint;
        private BombParticle[] particles;
        private int frame;
        private int newParticleIndex;
        
        public NeonBombExplosion(Point impactPt)
        {
            centrePoint = impactPt;
            // Slots keep the struct default colourIndex 0 until first spawned, which Draw treats
            // as empty.
            particles = new BombParticle[16];
            frame = 0;
        }

        public override void Update(GameTime gameTime, bool isCollidedWithShip)
        {
            if (frame > maxFrame)
                return;
            for (int p = 0; p < particles.Length; p++)
                particles[p].position = particles[p].position + particles[p].speed;
            // Spawns on frames 0, 10, ..., 60, seven rings in all; each particle starts 18 px out
            // at 45° steps and moves 0.35 × 18 = 6.3 px per frame.
            if (frame % 10 == 0)
            {
                Vector2 startingPt = new Vector2(0f, -18f);
                Matrix rotation = Matrix.CreateRotationZ(MathHelper.PiOver4);
                for (int p = newParticleIndex; p < newParticleIndex + 8; p++)
                {
                    particles[p].position = startingPt;
                    particles[p].speed = startingPt * 0.35f;
                    // Stored as index + 1 so that 0 can mean an unused slot; Draw subtracts 1.
                    particles[p].colourIndex = StaticUtilities.getRNG().Next(NeonObject.neonLights.Length) + 1;
                    startingPt = Vector2.Transform(startingPt, rotation);
                }
                // Alternates between 0 and 8.
                newParticleIndex = (newParticleIndex + 8) % particles.Length;
            }
            frame++;
        }

        public override Point getDrawPointInSegment()
        {
            return centrePoint;
        }

        public override Rectangle getCollisionRectInSegment()
        {
            return new Rectangle(0, 0, 0, 0); // explosion! no collision!
        }

        public override void Draw(SpriteBatch sb, Point drawPoint)
        {
            if (frame > maxFrame)
                return;
            for (int p = 0; p < particles.Length; p++)
            {
                if (particles[p].colourIndex != 0)
                    drawNeon(sb, "neon/bombblow", "neon/bombblow-glow", new Rectangle(
                        drawPoint.X + (int)particles[p].position.X, 
                        drawPoint.Y + (int)particles[p].position.Y, 
                        30, 30), 0f, new Vector2(15f), particles[p].colourIndex - 1);
             }             
        }

        struct BombParticle
        {
            public Vector2 position;
            public Vector2 speed;
            public int colourIndex;
        }
    }
}
