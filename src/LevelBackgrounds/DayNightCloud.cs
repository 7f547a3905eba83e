/*
 * Builds a random cloud of rotated, tinted sprite particles around cloudCenter and draws it in two
 * passes. resetCloud fills the first numValidParticles slots and makes later particles brighter.
 * Draw paints the darker particles below separatingIndex and drawAtop paints the rest, so other
 * sprites drawn between the two calls appear inside the cloud.
 */
namespace SpaceTennis.LevelBackgrounds
{
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    using SpaceTennis.Misc;

    public class DayNightCloud
    {
        private struct CloudParticle
        {
            public Vector2 distanceFromCenter;
            public float ambientColourDepth;
            public float rotation;
        };

        private const int MINNumOfParticles = 50;
        private const int MAXNumOfParticles = 250;

        /// <summary>
        /// Allocated once at the maximum size, so resetCloud only overwrites the first
        /// numValidParticles entries and never reallocates.
        /// </summary>
        private CloudParticle[] particles;

        public Vector2 cloudCenter;

        /// <summary>
        /// These hold the smallest and largest particle Y offsets seen, relative to cloudCenter
        /// rather than in world coordinates.
        /// </summary>
        public float minimumY;
        public float maximumY;

        private int numValidParticles;

        // approximatedly the separating index between lights and darks
        // particles beyond this index will be drawn last
        private int separatingIndex;

        public DayNightCloud()
        {
            particles = new CloudParticle[MAXNumOfParticles];
            resetCloud();
        }

        public void resetCloud()
        {
            // Random.Next excludes its upper bound, so a cloud has 50 to 249 particles.
            numValidParticles = StaticUtilities.getRNG().Next(MINNumOfParticles, MAXNumOfParticles);

            separatingIndex = (int)(numValidParticles * 0.89f);

            for (int i = 0; i < numValidParticles; i++)
            {
                // The spread grows with the count: 100 particles give a Gaussian scaled by 25
                // (integer division), then rotated by a random whole-degree angle.
                float addX = StaticUtilities.randomGaussian() * (numValidParticles / 4);
                particles[i].distanceFromCenter = Vector2.Transform(new Vector2(0, addX), Matrix.CreateRotationZ(MathHelper.ToRadians(StaticUtilities.getRNG().Next(360))));
                particles[i].rotation = MathHelper.ToRadians((float)StaticUtilities.getRNG().Next(360));
                // Depth rises with the index from 0.4 toward 1.0, so the particles past
                // separatingIndex are the brightest ones and are drawn on top.
                particles[i].ambientColourDepth = i * 0.6f / numValidParticles + 0.4f;

                if (particles[i].distanceFromCenter.Y < minimumY)
                    minimumY = particles[i].distanceFromCenter.Y;
                else if (particles[i].distanceFromCenter.Y > maximumY)
                    maximumY = particles[i].distanceFromCenter.Y;
            };
        }

        public void Draw(SpriteBatch sb, Color ambientLight)
        {
            for (int i = 0; i < separatingIndex; i++)
                drawParticle(sb, ambientLight, i);
        }

        public void drawAtop(SpriteBatch sb, Color ambientLight)
        {
            for (int i = separatingIndex; i < numValidParticles; i++)
                drawParticle(sb, ambientLight, i);
        }

        // this function does all the work of drawing the particles
        private void drawParticle(SpriteBatch sb, Color ambientLight, int i)
        {

            // apply the particle's colour
            Color draw = ambientLight;
            draw *= particles[i].ambientColourDepth;
            draw.A = 255;
            // Alpha is set to full before the last scale, and Color multiplication scales alpha
            // too, so every particle ends at 30 percent opacity whatever the ambient alpha.
            draw *= 0.3f;

            Point destinationPoint = new Point((int)(cloudCenter.X + particles[i].distanceFromCenter.X), (int)(cloudCenter.Y + particles[i].distanceFromCenter.Y));
            sb.Draw(WorldSpriteHashtable.GetSprite("firebreathparticle"), new Rectangle(destinationPoint.X, destinationPoint.Y, 100, 100), null, draw, particles[i].rotation, new Vector2(135, 100), SpriteEffects.None, 0);
        }
    }
}
