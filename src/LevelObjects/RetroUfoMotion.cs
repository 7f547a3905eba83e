/*
 * A UFO that swings side to side around its starting centre, up to 170 pixels each way, repeating
 * about every 251 frames.
 */
using System;
using Microsoft.Xna.Framework;

namespace SpaceTennis.LevelObjects
{
    public class RetroUfoMotion : RetroUfo
    {
        Point centralPos;

        public RetroUfoMotion(Point centerPt, int initialShotFrames) : base(centerPt, initialShotFrames)
        {
            centralPos = centerPt;
        }

        public override void Update(GameTime gameTime, bool isCollidedWithShip)
        {
            // Uses frame before base.Update increments it; setting X first makes this frame's
            // shots and collision boxes use the new position.
            int xOffset = (int)(Math.Sin(frame/40f) * 170);
            centerPt.X = centralPos.X + xOffset;

            base.Update(gameTime, isCollidedWithShip);
        }
    }
} //end namespace
