/*
 * Accumulates fractional pixel moves and returns only the whole part, truncated toward zero,
 * keeping the remainder in storage. Three calls of 0.4 return 0, 0, then 1, leaving 0.2.
 */
using System;

namespace SpaceTennis.Misc
{
    public class PreciseMotionHandler
    {
        private float storage = 0;

        public int addDisplacement(float pixels)
        {
            storage += pixels;
            int moveDelta;

            if (storage > 0)
            {
                moveDelta = (int)(Math.Floor(storage));
            }
            else
            {
                moveDelta = (int)(Math.Ceiling(storage));
            }

            storage -= (1 * moveDelta);
            return moveDelta;
        }
        public void reset()
        {
            storage = 0;
        }
    }
}
