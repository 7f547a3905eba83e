/*
 * Raises a scroll speed by a fixed step on each Update up to a cap, and passes each speed to a
 * PreciseMotionHandler, returning its integer result.
 */
using Microsoft.Xna.Framework;
using SpaceTennis.Misc;

namespace SpaceTennis.FieldOfView
{
    public class SpaceScrollHandler
    {
        private float speed;
        private float acceleration;
        private float maxSpeed;
        
        private PreciseMotionHandler motionHandler;
        
        public SpaceScrollHandler(float startingSpeed, float accelerationPerUpdate, float maxSpeed)
        {
            speed = startingSpeed;
            acceleration = accelerationPerUpdate;
            this.maxSpeed = maxSpeed;
            motionHandler = new PreciseMotionHandler();
        }
        
        public int Update(GameTime gameTime)
        {
            if (speed<maxSpeed)
            {
                speed+=acceleration;
                // Clamps overshoot: 1 rising by 0.3 to cap 2 gives 1.3, 1.6, 1.9, then 2.
                if (speed>maxSpeed) speed=maxSpeed;
            }
            return motionHandler.addDisplacement(speed);
        }
    }
}
