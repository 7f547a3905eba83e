/*
 * Runs a bee enemy through a frame-driven state machine: it waits off screen for a countdown,
 * flies down from above, then circles a fixed centre at 5 pixels per frame, alternating between a
 * steady circle for a random time and a phase where the radius shrinks to 30 and grows back.
 * Touching the ship while flying or circling damages it, spawns an explosion in the matching
 * segment and sends the bee back off screen for 410 frames. When the level is reported finished it
 * ends, exploding first if it is on screen. bugPt is the centre of both the sprite and the
 * collision box.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SpaceTennis.FieldOfView;
using SpaceTennis.Misc;


namespace SpaceTennis.LevelObjects
{
    public class RetroAngrySunBug : SpaceRendererAbsoluteObject
    {
        private enum State
        {
            OFFSCREEN,
            MOVING_ONSCREEN,
            SPIN,
            SPIN_CONTRACT,
            END
        }
        /// <summary>
        /// Pixels per frame, both when descending and as arc length along the circle.
        /// </summary>
        const int bugSpeed = 5;

        State currentState;
        
        int wingFrame;
        /// <summary>
        /// Counts down in OFFSCREEN and SPIN, counts up as elapsed time in SPIN_CONTRACT.
        /// </summary>
        int offscreenOrSpinFrame;
        Point bugPt;
        float vectorRadius;
        float originalVectorRadius; //used to wane in/out of spin
        /// <summary>
        /// Unit vector from midPt toward the bug; rotated each frame and scaled by vectorRadius to
        /// place it.
        /// </summary>
        Vector2 vectorFromMid;
        Vector2 midPt;

        public RetroAngrySunBug(int startAfterNFrames)
        {
            currentState = State.OFFSCREEN;
            offscreenOrSpinFrame = startAfterNFrames;
        }

        public override void Update(GameTime gameTime, bool isCollidedWithShip)
        {

            // Wing animation runs in every state, including off screen, cycling 0 to 7.
            wingFrame = (wingFrame + 1) % 8;

            switch (currentState)
            {
                case State.OFFSCREEN:
                    if (FieldOfViewHandler.getLevelFinished())
                    {
                        currentState = State.END;
                        break;
                    }
                    offscreenOrSpinFrame--;
                    // The bug enters from (30, -50); at 5 pixels per frame it reaches Y 300 after
                    // 70 frames.
                    if (offscreenOrSpinFrame <= 0)
                    {
                        currentState = State.MOVING_ONSCREEN;
                        bugPt = new Point(30, -50);
                    }
                    break;
                case State.MOVING_ONSCREEN:
                    bugPt.Y += bugSpeed;
                    if (bugPt.Y >= 300)
                    {
                        // The circle starts where the bug already is: midPt is (265, bugPt.Y) and
                        // vectorFromMid points left, so midPt plus vectorFromMid times the radius
                        // gives back X 30.
                        moveToSpinState();
                        vectorFromMid = new Vector2(-1, 0);
                        midPt = new Vector2(265, bugPt.Y);
                        vectorRadius = midPt.X - bugPt.X; //should be 235
                    }
                    checkExplodeBug(isCollidedWithShip);
                    break;
                case State.SPIN:
                    offscreenOrSpinFrame--;
                    rotateBug();
                    if (offscreenOrSpinFrame <= 0)
                    {
                        // The radius at this moment becomes the size to contract from and return
                        // to.
                        originalVectorRadius = vectorRadius;
                        currentState = State.SPIN_CONTRACT;
                        offscreenOrSpinFrame = 0;
                    }
                    checkExplodeBug(isCollidedWithShip);
                    break;
                case State.SPIN_CONTRACT:
                    offscreenOrSpinFrame++;
                    // The radius follows a cosine from originalVectorRadius down to 30 and back:
                    // for 235 the amplitude is 102.5, so the radius is about 235 at the start, 30
                    // near frame 314 (100 times pi) and 235 again past frame 628, when a new
                    // steady spin begins.
                    float amplitude = 0.5f * (originalVectorRadius - 30);
                    vectorRadius = amplitude * ((float)Math.Cos(offscreenOrSpinFrame / 100f)) + amplitude + 30;
                    rotateBug();
                    if (offscreenOrSpinFrame > 2 * 100 * MathHelper.Pi)
                    {
                        moveToSpinState();
                    }
                    //if damaged, leave immediately regardless of stage of contraction
                    checkExplodeBug(isCollidedWithShip);
                    break;
            }

        }

        private void moveToSpinState()
        {
            currentState = State.SPIN;
            // Next's upper bound is exclusive, so a steady spin lasts 240 to 399 frames.
            offscreenOrSpinFrame = StaticUtilities.getRNG().Next(240, 400);
        }

        private void rotateBug()
        {
            // Angle equals arc length over radius, which keeps the bug moving 5 pixels along its
            // path at any radius: about 0.021 radians per frame at 235 and 0.167 at 30.
            float radiansToMove = bugSpeed / vectorRadius;
            vectorFromMid = Vector2.Transform(vectorFromMid, Matrix.CreateRotationZ(-radiansToMove));
            Vector2 newPt = vectorFromMid * vectorRadius + midPt;
            bugPt = new Point((int)newPt.X, (int)newPt.Y);
        }

        private void checkExplodeBug(bool isCollided)
        {
            bool exploded = false;
            bool damage = false;
            // A finished level takes precedence over a collision: the bug explodes without
            // damaging the ship and goes to END, which Update no longer handles. A collision
            // damages the ship and returns to OFFSCREEN, whose countdown then waits 410 frames
            // before the bug flies in again.
            if (FieldOfViewHandler.getLevelFinished())
            {
                exploded = true;
                damage = true;
            }
            else if (isCollided)
            {
                exploded = true;
                damageShip();
            }

            if (exploded)
            {
                int segment;
                Point drawPt;
                // bugPt is turned into a segment index and a point inside that segment so the
                // explosion can be added there.
                linkedRenderer.getSegmentAndPositionForPoint(bugPt, out segment, out drawPt);
                linkedRenderer.addObjectToSegmentIndex(new RetroExplosion(drawPt, 60, new Color(150, 171, 98), new Color(241, 236, 64)), segment);
                Audio.MusicHandler.playSoundEffect("retroattack");
                currentState = damage ? State.END : State.OFFSCREEN;
                offscreenOrSpinFrame = 410; //stay invisible for this many frames
            }
        }

        public override Point getDrawPointInSegment()
        {
            //return bug's screen location
            return new Point(bugPt.X, bugPt.Y);
        }

        public override Rectangle getCollisionRectInSegment()
        {
            //return collision rect in segment
            return new Rectangle(bugPt.X - 22, bugPt.Y - 44, 44, 89);
        }

        public override void Draw(SpriteBatch sb, Point drawPoint)
        {
            //if offscreen
            if (currentState == State.OFFSCREEN || currentState == State.END)
            {
                return;
            }

            Texture2D spriteBugImg = null;
            if (wingFrame < 4)
            {
                spriteBugImg = WorldSpriteHashtable.GetSprite("retro/spacebee1");
            }
            else
            {
                spriteBugImg = WorldSpriteHashtable.GetSprite("retro/spacebee2");
            }

            // The origin at half of 134x96 centres the sprite on bugPt, matching the collision box
            // built around it.
            sb.Draw(spriteBugImg, new Rectangle(drawPoint.X, drawPoint.Y, 134, 96), null, Color.White, 0, new Vector2(134 / 2, 96 / 2), SpriteEffects.None, 0);
           
        }

    }
} //end namespace
