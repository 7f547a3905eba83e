/*
 * Moves a spiked ball along a speed vector until it hits a ShinyXBlock in its segment, bounces
 * off, is pulled back to the block, pauses, then relaunches in the opposite direction, damaging
 * the ship on contact at any stage. TRAVELLING ramps the speed up to the original magnitude,
 * COLLIDED_WITH_BLOCK applies a steady pull back toward the block, and WAIT_UNTIL_LAUNCH holds
 * still before flipping the original vector.
 */
using System.Collections.Generic;
using System.Linq;
using SpaceTennis.FieldOfView;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SpaceTennis.Audio;
using SpaceTennis.Misc;

namespace SpaceTennis.LevelObjects
{
    public class RocketSpikeBall : SpaceRendererObject
    {
        private enum State { TRAVELLING, COLLIDED_WITH_BLOCK, WAIT_UNTIL_LAUNCH };

        private State currentState;
        private Vector2 centerPt;
        /// <summary>
        /// Keeps the launch velocity; its sign flips on each relaunch, and it sets both the top
        /// speed and the per-frame pull.
        /// </summary>
        private Vector2 originalSpeedVector;
        private Vector2 speedVector;
        private float rotation;
        private int frame;

        public RocketSpikeBall(Point centerPt, Vector2 speedVec)
        {
            this.centerPt = new Vector2(centerPt.X, centerPt.Y);
            this.originalSpeedVector = this.speedVector = speedVec;
            currentState = State.TRAVELLING;
            rotation = MathHelper.ToRadians(StaticUtilities.getRNG().Next(45));
        }

        public override void Update(GameTime gameTime, bool isCollidedWithShip)
        {
            // Damage uses a 35-pixel circle around the centre, tighter than the 80 by 80 collision
            // rectangle.
            if (isCollidedWithShip && StaticUtilities.circleIntersectsWithRect(getDrawPointInSegment(), 35, shipIntersectionRect))
                damageShip();

            switch (currentState)
            {
                case State.TRAVELLING:
                case State.COLLIDED_WITH_BLOCK:
                    centerPt += speedVector;
                    if (currentState == State.TRAVELLING)
                    {
                        rotation += 0.05f;
                        // After a relaunch the speed starts at 5% of the original and gains 5% per
                        // frame, so it reaches full speed after about 19 frames.
                        if (speedVector.LengthSquared() < originalSpeedVector.LengthSquared())
                            speedVector += originalSpeedVector * 0.05f;
                    }
                    else
                    {
                        // After the bounce the velocity is -0.7 times the original; adding 4.5%
                        // each frame stops the ball in about 16 frames and then carries it back
                        // toward the block.
                        speedVector += originalSpeedVector * 0.045f;
                        rotation += 0.09f;
                    }

                    List<SpaceRendererObject> levelObjects = linkedSegment.getObjectList();
                    for(int i=0; i < levelObjects.Count; i++)
                    {
                        if (levelObjects[i] is ShinyXBlock)
                        {
                            ShinyXBlock block = (ShinyXBlock)levelObjects[i];
                            if(StaticUtilities.circleIntersectsWithRect(getDrawPointInSegment(), 39, block.getBlockRect())) // Greater granularity to ensure no corner cutting
                            {
                                // Test if the speedVector is going away from the block or not
                                Point blockPt = block.getBlockRect().Center;
                                // Only an approaching ball reacts: the contact counts if adding
                                // the speed brings the centre nearer the block's centre, so a ball
                                // still overlapping while it recoils is not caught again.
                                Vector2 dist = new Vector2(centerPt.X - blockPt.X, centerPt.Y - blockPt.Y);
                                float lengthSquaredBefore = dist.LengthSquared();
                                dist += speedVector;
                                float lengthSquaredAfter = dist.LengthSquared();
                                if (lengthSquaredAfter < lengthSquaredBefore)
                                {
                                    if(currentState == State.TRAVELLING)
                                    {
                                        // Bounce off the block
                                        MusicHandler.playSoundEffectWithDupPrevention("rocketspikeballimpact");
                                        currentState = State.COLLIDED_WITH_BLOCK;
                                        speedVector *= -0.70f;
                                    }
                                    else
                                    {
                                        frame = 0;
                                        currentState = State.WAIT_UNTIL_LAUNCH;
                                    }
                                    // Returns after the first block that reacts, leaving any other
                                    // blocks unchecked this frame.
                                    return;
                                }
                            }
                        }
                    }
                    break;
                case State.WAIT_UNTIL_LAUNCH:
                    frame++;
                    // The ball sits still for 21 frames, since frame must exceed 20.
                    if(frame > 20)
                    {
                        originalSpeedVector *= -1;
                        speedVector = originalSpeedVector * 0.05f;
                        currentState = State.TRAVELLING;
                    }
                    break;
            }
        }

        public override Point getDrawPointInSegment()
        {
            return new Point((int)(centerPt.X), (int)(centerPt.Y));
        }

        public override Rectangle getCollisionRectInSegment()
        {
            return new Rectangle((int)(centerPt.X)-40, (int)(centerPt.Y)-40, 80, 80);
        }

        public override void Draw(SpriteBatch sb, Point drawPoint)
        {
            sb.Draw(WorldSpriteHashtable.GetSprite("rocketspikeball"), new Rectangle (drawPoint.X, drawPoint.Y, 80,80), null, Color.White, rotation, new Vector2(40, 40), SpriteEffects.None, 0);
        }
    }
}
