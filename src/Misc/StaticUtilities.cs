/*
 * Shared helpers for colour blending, silhouette textures, random numbers and 2D hit tests, built
 * around one Random instance that getRNG and randomGaussian both draw from.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;

namespace SpaceTennis.Misc
{
    public static class StaticUtilities
    {
        /// <summary>
        /// Each channel is blended linearly and rounded: interp 0 gives colour1, 1 gives colour2,
        /// and red going from 0 to 200 at 0.25 gives 50.
        /// </summary>
        public static Color colourInterpolation(Color colour1, Color colour2, float interp)
        {
            return new Color()
            {
                R = (byte)Math.Round(colour1.R + (colour2.R - colour1.R) * interp),
                G = (byte)Math.Round(colour1.G + (colour2.G - colour1.G) * interp),
                B = (byte)Math.Round(colour1.B + (colour2.B - colour1.B) * interp),
                A = (byte)Math.Round(colour1.A + (colour2.A - colour1.A) * interp),
            };
        }

        public static Texture2D createWhiteSilhouette(Texture2D source)
        {
            // Returns a new texture that the caller owns; the source is only read.
            Texture2D dest = new Texture2D(source.GraphicsDevice, source.Width, source.Height);
            Color[] destData = new Color[source.Width * source.Height];
            source.GetData(destData);
            for(int i = 0; i < destData.Length; i++)
            {
                // Alpha is kept, so the result is a white shape with the source's transparency.
                destData[i].R = 255;
                destData[i].G = 255;
                destData[i].B = 255;
            }
            dest.SetData(destData);
            return dest;
        }

        /// <summary>
        /// One generator for the whole program, so every caller shares a single random sequence.
        /// </summary>
        static Random rng = new Random();
        public static Random getRNG()
        {
            return rng;
        }

        /// <summary>
        /// Given the correct arguments this function returns true if the circle
        /// intersects inside the rectangle
        /// </summary>
        public static bool circleIntersectsWithRect(Point circleCentrePt, float circleRadius, Rectangle rect)
        {
            //find the point of the rectangle closest to the circle centre
            Point poi = new Point(
                (int)MathHelper.Clamp(circleCentrePt.X, rect.Left, rect.Right),
                (int)MathHelper.Clamp(circleCentrePt.Y, rect.Top, rect.Bottom)
                );
            // This is the vector from the centre to the closest point; for example, centre (0,0)
            // with radius 5 and a rect whose top-left is (3,4) give a length squared of 25, which
            // counts as touching.
            Vector2 vect = new Vector2(
                poi.X - circleCentrePt.X,
                poi.Y - circleCentrePt.Y);

            //simulates squaring out the radius

            return vect.LengthSquared() <= circleRadius * circleRadius;
        }


        /// <summary>
        /// Box-Muller transform: two uniform samples give one standard normal value with mean 0 and
        /// deviation 1; scale it and add an offset for other normal distributions.
        /// </summary>
        static public float randomGaussian()
        {
            float u1 = (float)rng.NextDouble(); //these are uniform(0,1) random doubles
            float u2 = (float)rng.NextDouble();
            float randStdNormal = (float)Math.Sqrt(-2.0 * Math.Log(u1)) *
                         (float)Math.Sin(2.0f * (float)Math.PI * u2); //random normal(0,1)
            return randStdNormal;
        }

        /// <summary>
        /// Algorithm based on the light of the calculations found on
        /// http://gamedev.stackexchange.com/q/444 and uses some great circlecode too!
        /// </summary>
        public static bool lineIntersectsWithRect(Vector2 linePt0, Vector2 linePt1, Rectangle rect)
        {
            //http://gamedev.stackexchange.com/q/444

            //check to see if the line is entirely outside on one side
            if (linePt0.X > rect.Right && linePt1.X > rect.Right) return false;
            if (linePt0.X < rect.Left && linePt1.X < rect.Left) return false;

            if (linePt0.Y < rect.Top && linePt1.Y < rect.Top) return false;
            if (linePt0.Y > rect.Bottom && linePt1.Y > rect.Bottom) return false;


            //check whether the corners lie on different sides of the line
            int lastSign = 0;
            // Each corner is put into the implicit equation of the line through the two points,
            // and the sign of the result tells which side the corner is on. A corner lying exactly
            // on the line gives 0, which also counts as a change.
            for (int i = 0; i < 4; i++)
            {
                float chosenX;
                float chosenY;
                switch (i)
                {
                    case 0:
                        {
                            chosenX = rect.Left;
                            chosenY = rect.Top;
                            break;
                        }
                    case 1:
                        {
                            chosenX = rect.Right;
                            chosenY = rect.Top;
                            break;
                        }
                    case 2:
                        {
                            chosenX = rect.Right;
                            chosenY = rect.Bottom;
                            break;
                        }
                    default:
                        {
                            chosenX = rect.Left;
                            chosenY = rect.Bottom;
                            break;
                        }

                }


                // Example: from (0,5) to (10,5) this reduces to -10y + 50, giving 50 at a top edge
                // of y 0 and -50 at a bottom edge of y 10, so the sign flips and the result is
                // true.
                float val =
                    ((linePt1.Y - linePt0.Y) * chosenX + (linePt0.X - linePt1.X) * chosenY + linePt1.X * linePt0.Y - linePt0.X * linePt1.Y)
                    ;


                int currentSign = Math.Sign(val);

                if (i == 0)
                {
                    lastSign = currentSign;
                }
                else
                {
                    if (lastSign != currentSign)
                    {
                        return true;
                    }
                }



            }

            // All four corners on the same side means the line through the points misses the
            // rectangle.
            return false;
        }
    }
}
