/*
 * Spike ball that sits still until the broom calls setMineMoving, then slides along x through
 * offsetFromStart, which replaces SpikeBall's sine swing. It slows by 0.12 per frame, so a speed
 * of 6.2 drops to 0.08 after 51 frames and then snaps to 0.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SpaceTennis.Misc;

namespace SpaceTennis.LevelObjects
{
    /// <summary>
    /// Subclass of SpikeBall. Coords are offset by the offsetFromStart.
    /// </summary>
    public class MinesweeperMine : SpikeBall
    {      
        PreciseMotionHandler Xmotion = new PreciseMotionHandler();
        float Xspeed;

        int offsetFromStart;
        
        public MinesweeperMine(Point startPoint)
            : base(startPoint, 0)
        {

        }

        public override void Update(GameTime gameTime, bool isCollidedWithShip)
        {
            if (!isIntact)
            {
                return;
            }

            base.Update(gameTime, isCollidedWithShip);

            offsetFromStart += Xmotion.addDisplacement(Xspeed);
            Xspeed += 0.12f * -Math.Sign(Xspeed);
            if (MathHelper.Distance(Xspeed, 0) < 0.12f)
            {
                Xspeed = 0;
            }
        }

        public void setMineMoving(float newSpeed)
        {
            Xspeed = newSpeed;
        }

        protected override Point getOffsetFromCentrePoint()
        {
            return new Point(offsetFromStart, 0);
        }
    }
}
