/*
 * Moves an asteroid around a fixed centre by rotating its offset vector by speed radians every
 * frame after the base asteroid update, and stops moving once the asteroid is no longer intact; an
 * offset of (100, 0) with speed 0.02 completes a circle in about 314 frames.
 */
using Microsoft.Xna.Framework;

namespace SpaceTennis.LevelObjects
{
    public class RetroAsteroidCircular : RetroAsteroid
    {
        Vector2 centerOfCircle;
        Vector2 radius;
        float speed;

        /// <summary>
        /// The base gets a zero position and velocity because this class sets centerPt itself from
        /// the circle on each intact update.
        /// </summary>
        public RetroAsteroidCircular(Point centerPt, Vector2 radius, float speed, bool isBig) : base(new Point(0,0), new Vector2(0,0), isBig)
        {
            centerOfCircle = new Vector2(centerPt.X, centerPt.Y);
            this.radius = radius;
            this.speed = speed;
        }

        public override void Update(GameTime gameTime, bool isCollidedWithShip)
        {
            base.Update(gameTime, isCollidedWithShip);
            if (!isIntact)
            {
                return;
            }

            //rotate vector from centrepoint, update center point with this new speed
            radius = Vector2.Transform(radius, Matrix.CreateRotationZ(speed));
            centerPt = centerOfCircle + radius;
        }

    }
} //end namespace
