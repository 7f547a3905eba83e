/*
 * An enemy ship that dives down the screen, swings along the bottom, turns up into a top corner
 * and brakes there. It then rotates on the spot until it points at the player's ship and dives
 * again. Update drives this cycle as a state machine: speedVec is both the heading and the
 * per-frame displacement, and rotationDelta holds the turn rate for whichever turning state is
 * active. shouldTurnToCorner is polled from the diving and bottom states to hand over to the side
 * turn. Once the level is finished, the ship spawns an explosion and goes inert.
 */
using System;
using SpaceTennis.FieldOfView;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using SpaceTennis.Misc;

namespace SpaceTennis.LevelObjects
{
    public class AngrySunShip: SpaceRendererAbsoluteObject
    {
        /// <summary>
        /// Normal cycle is KAMIKAZE, TURN_AT_BOTTOM, CRUISE_BOTTOM, TURN_AT_SIDE, CRUISE_CORNER,
        /// HUNT, HUNT_PAUSE and back to KAMIKAZE; the three states that call shouldTurnToCorner can
        /// also jump straight to TURN_AT_SIDE.
        /// </summary>
        private enum State { HUNT, HUNT_PAUSE, KAMIKAZE, TURN_AT_BOTTOM, CRUISE_BOTTOM, TURN_AT_SIDE, CRUISE_CORNER }

        private State currentState;
        private Vector2 centerPt;
        private Vector2 speedVec;
        private float rotationDelta;
        private Vector2 destinationCorner;
        /// <summary>
        /// Side of the last chosen corner; KAMIKAZE uses it to skip the edge check while diving
        /// toward that same side.
        /// </summary>
        private bool destinationOnLeft;
        private int frame;

        /// <summary>
        /// Radians turned so far in the current side turn, so the turn can be cut off after more
        /// than one full revolution either way.
        /// </summary>
        private float sideTurnRotationSum;

        /// <summary>
        /// Set false once the explosion spawns; Update and Draw then do nothing.
        /// </summary>
        private bool isIntact;

        private ShipExhaustParticles exhaust;

        public AngrySunShip()
        {
            currentState = State.KAMIKAZE;
            // Starts 1000 px above the top at x = 40, falling 6 px per frame, so it takes about
            // 237 frames to pass y = 420.
            centerPt = new Vector2(40f, -1000f);
            speedVec = new Vector2(0f, 6f);
            isIntact = true;
            exhaust = new ShipExhaustParticles();
        }

        public override void Update(Microsoft.Xna.Framework.GameTime gameTime, bool isCollidedWithShip)
        {
            if (!isIntact)
                return;
            if (isCollidedWithShip)
                damageShip(); 
            // In both hunt states the position is frozen and the ship only turns in place.
            if (currentState != State.HUNT && currentState != State.HUNT_PAUSE)
                centerPt += speedVec;
            if (FieldOfViewHandler.getLevelFinished())
            {
                int segmentIndex;
                Point segmentPt;
                // The explosion is placed by converting the ship's absolute centre into a segment
                // index and a point inside that segment.
                linkedRenderer.getSegmentAndPositionForPoint(new Point((int)centerPt.X, (int)centerPt.Y), out segmentIndex, out segmentPt);
                linkedRenderer.addObjectToSegmentIndex(new Explosion(segmentPt, Color.FromNonPremultiplied(210, 140, 30, 255), 120f), segmentIndex);
                isIntact = false;
                Audio.MusicHandler.playSoundEffect("explosion");
                return;
            }
            switch (currentState)
            {
                case State.KAMIKAZE:
                    {
                        // A dive from the top-left corner heading left is not sent straight back
                        // into that corner, and likewise on the right; rising or heading away from
                        // the last corner's side does check the edges.
                        if ((speedVec.Y < 0) || (speedVec.X > 0 && destinationOnLeft) || (speedVec.X < 0 && !destinationOnLeft))
                            shouldTurnToCorner();
                        if (centerPt.Y > 420f)
                        {
                            currentState = State.TURN_AT_BOTTOM;
                            // With speed (0, 6) the sign term is +1 (the 0.0001 keeps a zero X
                            // from giving Sign 0), so the delta is -0.042 rad per frame, which
                            // swings the heading toward +X; a faster dive turns harder, and a dive
                            // drifting left turns further left.
                            rotationDelta = ((Math.Sign(speedVec.X + 0.0001f)) * (-0.007f * speedVec.Y));
                        }
                        break;
                    }
                case State.TURN_AT_BOTTOM:
                    shouldTurnToCorner();
                    // Leaves the bottom turn once the heading has swung level or upward.
                    if (speedVec.Y <= 0)
                        currentState = State.CRUISE_BOTTOM;
                    else
                    {
                        speedVec = Vector2.Transform(speedVec, Matrix.CreateRotationZ(rotationDelta));
                        // Damps 1.5% per frame only while faster than 3 px per frame (length
                        // squared 9), so turning bleeds speed down to that floor.
                        if (speedVec.LengthSquared() > 9)
                            speedVec = speedVec * 0.985f;
                    }
                    break;
                case State.CRUISE_BOTTOM:
                    shouldTurnToCorner();
                    break;
                case State.TURN_AT_SIDE:
                    {
                        speedVec = Vector2.Transform(speedVec, Matrix.CreateRotationZ(rotationDelta));
                        sideTurnRotationSum += rotationDelta;
                        if (speedVec.LengthSquared() > 9)
                            speedVec = speedVec * 0.985f;
                        Vector2 normal = speedVec;
                        Vector2 targetVec = destinationCorner - centerPt;
                        // Ends the turn if one frame's step would overshoot the corner, after more
                        // than a full turn either way, or (below) once the heading is within about
                        // 4.4° of the corner (dot 0.997).
                        if (normal.LengthSquared() > targetVec.LengthSquared() || sideTurnRotationSum > MathHelper.TwoPi || sideTurnRotationSum < -MathHelper.TwoPi)
                            currentState = State.CRUISE_CORNER;
                        else
                        {
                            normal.Normalize();
                            targetVec.Normalize();
                            float dot = Vector2.Dot(normal, targetVec);
                            if (dot > 0.997f)
                                currentState = State.CRUISE_CORNER;
                        }
                    }
                    break;
                case State.CRUISE_CORNER:
                    {
                        Vector2 realTarget = destinationCorner - centerPt;
                        float ls = realTarget.LengthSquared();
                        Vector2 normal = speedVec;
                        normal.Normalize();
                        Vector2 normalTarget = realTarget;
                        normalTarget.Normalize();
                        // Brakes 6% per frame once within 100 px of the corner or once the corner
                        // is behind the heading.
                        if (ls < (100 * 100) || Vector2.Dot(normal, normalTarget) < 0)
                            speedVec = speedVec * 0.94f;
                        // Below about 0.22 px per frame the ship stops: speedVec becomes a unit
                        // heading that HUNT spins without moving, at -0.04 rad per frame left of x
                        // = 265 and +0.04 right of it, so from the corner (70, 70) the delta is
                        // -0.04.
                        if (speedVec.LengthSquared() < 0.05f)
                        {
                            speedVec.Normalize();
                            currentState = State.HUNT;
                            rotationDelta = (Math.Sign(centerPt.X - 265) * 0.04f);
                        }
                    }
                    break;
                case State.HUNT:
                    {
                        speedVec = Vector2.Transform(speedVec, Matrix.CreateRotationZ(rotationDelta));
                        Point shipPt = linkedRenderer.getShipCollisionRect(false).Center;
                        // Aims only while the player's collision centre X is at least -100;
                        // otherwise it keeps spinning.
                        if (shipPt.X >= -100)
                        {
                            Vector2 target = new Vector2(shipPt.X - centerPt.X, shipPt.Y - centerPt.Y);
                            target.Normalize();
                            // speedVec is unit length here, so the dot product is the cosine of
                            // the angle to the player.
                            float dot = Vector2.Dot(speedVec, target);
                            if (dot > 0.997f)
                            {
                                frame = 0;
                                currentState = State.HUNT_PAUSE;
                            }
                        }
                    }
                    break;
                case State.HUNT_PAUSE:
                    // frame starts at 0, so the pause lasts 11 updates before the unit heading is
                    // scaled to a 6 px per frame dive.
                    frame++;
                    if (frame > 10)
                    {
                        speedVec = speedVec * 6f;
                        currentState = State.KAMIKAZE;
                    }
                    break;
            }
            // Exhaust starts 43 px behind the centre along the reversed heading, shifted by (-7,
            // -7), and is given the reversed velocity.
            Vector2 trailSpeedVec = -speedVec;
            Vector2 trailStartingPoint = trailSpeedVec;
            trailStartingPoint.Normalize();
            trailStartingPoint = trailStartingPoint * 43f;
            trailStartingPoint += (centerPt - new Vector2(7f, 7f));
            exhaust.Update(gameTime, trailSpeedVec, trailStartingPoint, true);
        }

        /// <summary>
        /// Starts a side turn when moving left past x = 60 or right past x = 470; the rate is 0.008
        /// rad per unit of speed, signed so the heading bends upward toward the top corner on that
        /// side. Returns whether it switched.
        /// </summary>
        private bool shouldTurnToCorner()
        {
            if ((speedVec.X < 0 && centerPt.X < 60) || (speedVec.X > 0 && centerPt.X > 470f))
            {
                rotationDelta = ((Math.Sign(speedVec.X + 0.0001f)) * (-0.008f * speedVec.Length()));
                currentState = State.TURN_AT_SIDE;
                sideTurnRotationSum = 0f;
                if (speedVec.X < 0)
                {
                    destinationCorner = new Vector2(70f, 70f);
                    destinationOnLeft = true;
                }
                else
                {
                    destinationCorner = new Vector2(460f, 70f);
                    destinationOnLeft = false;
                }
                return true;
            }
            return false;
        }

        public override Point getDrawPointInSegment()
        {
            return new Point((int)centerPt.X, (int)centerPt.Y);
        }

        public override Rectangle getCollisionRectInSegment()
        {
            // A 76 by 66 box centred on centerPt, half of the 152 by 132 figures.
            return new Rectangle((int)centerPt.X - (152/4), (int)centerPt.Y - (132/4), (152/2), (132/2));
        }

        public override void Draw(SpriteBatch sb, Point drawPoint)
        {
            if (!isIntact)
                return;
            exhaust.Draw(sb, Color.FromNonPremultiplied(255, 220, 240, 255));
            // Rotation is 0 when moving straight down (atan2 gives π/2 for (0, 6)); origin (45,
            // 40) is about the middle of the 91 by 80 draw size.
            sb.Draw(WorldSpriteHashtable.GetSprite("enemyship"), new Rectangle(drawPoint.X, drawPoint.Y, 91, 80), null, Color.White, (float)Math.Atan2(speedVec.Y, speedVec.X) - MathHelper.PiOver2, new Vector2(45f, 40f), SpriteEffects.None, 0f);
        }
    }
}
