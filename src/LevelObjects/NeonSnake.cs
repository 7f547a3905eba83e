/*
 * A neon snake that waits a random time, opens its mouth for 16 frames, then lunges left and
 * springs back before waiting again. The strike offset is subtracted from the anchor X for drawing
 * and collision alike. When the ship overlaps the whole box, the head and body are tested as
 * separate rectangles, and the head box depends on whether the mouth is shut.
 */
using Microsoft.Xna.Framework;
using SpaceTennis.Misc;
using Microsoft.Xna.Framework.Graphics;
using SpaceTennis.Audio;

namespace SpaceTennis.LevelObjects
{
    public class NeonSnake: NeonObject
    {
        private State currentState;
        private int frame;

        private int maxWait;
        private int minWait;
        private int thisWait;

        private Point originalPosition;
        
        private float strikeOffset;
        private float strikeSpeed;

        public NeonSnake(Point position, int minWait, int maxWait)
        {
            originalPosition = position;
            this.minWait = minWait;
            this.maxWait = maxWait;
        }

        protected void regenWaitingTime()
        {
            // Next excludes its upper bound, so the wait is minWait to maxWait - 1 frames.
            thisWait = StaticUtilities.getRNG().Next(minWait, maxWait);
        }

        public override void Update(GameTime gameTime, bool isCollidedWithShip)
        {
            frame++;
            switch (currentState)
            {
                case State.WAITING:
                    // thisWait starts at 0, so the first update goes straight to MOUTH_OPEN.
                    if (frame >= thisWait)
                    {
                        redoColour();
                        regenWaitingTime();
                        currentState = State.MOUTH_OPEN;
                        frame = 0;
                    }
                    break;
                case State.MOUTH_OPEN:
                    if (frame >= 16)
                    {
                        frame = 0;
                        currentState = State.STRIKE;
                        strikeSpeed = 0f;
                    }
                    break;
                case State.STRIKE:
                    // Speed grows by 1 per frame, so after n frames the offset is n(n-1)/2. At n =
                    // 29 it reaches 406 and the speed flips to -29; the offset then drops by 29,
                    // 28, ... until it reaches -1 with speed -7, which ends the strike. Adding to
                    // the speed before the end check keeps the first frame (offset 0, speed 0)
                    // from ending it.
                    strikeOffset += strikeSpeed;
                    strikeSpeed += 1f;
                    if (strikeOffset > 400f && strikeSpeed > 0f)
                        strikeSpeed = strikeSpeed * -1;
                    if (strikeSpeed <= 0f && strikeOffset <= 0f)
                    {
                        strikeOffset = 0f;
                        frame = 0;
                        currentState = State.WAITING;
                    }
                    break;
            }
            if (isCollidedWithShip)
            {
                Point pt = getDrawPointInSegment();
                Rectangle headingleSseCollisionAnswer;
                // The head box is smaller while the mouth is shut.
                if (currentState == State.WAITING)
                {
                    headingleSseCollisionAnswer = new Rectangle(pt.X + 6, pt.Y + 13, 95, 77); // yah, i know, headingleSseCollisionAnswer makes no sense
                }
                else
                    headingleSseCollisionAnswer = new Rectangle(pt.X + 7, pt.Y + 6, 100, 104);
                if (shipIntersectionRect.Intersects(headingleSseCollisionAnswer))
                {
                    damageShip();
                    return;
                }
                // The body is tested only if the head missed.
                Rectangle bodyIsAnnoyingNowCrushTheBunny = new Rectangle(pt.X + 105, pt.Y + 40, 463, 37);
                if (shipIntersectionRect.Intersects(bodyIsAnnoyingNowCrushTheBunny))
                    damageShip();
            }
        }

        public override Point getDrawPointInSegment()
        {
            return new Point(originalPosition.X - (int)strikeOffset, originalPosition.Y);
        }

        public override Rectangle getCollisionRectInSegment()
        {
            return new Rectangle(originalPosition.X - (int)strikeOffset, originalPosition.Y, 562, 116);
        }

        public override void Draw(SpriteBatch sb, Point drawPoint)
        {
            drawNeon(sb, (currentState == State.WAITING ? "neon/snake1" : "neon/snake2"), (currentState == State.WAITING ? "neon/snake1-glow" : "neon/snake2-glow"),
                new Rectangle(drawPoint.X, drawPoint.Y, 562, 116), 0f, new Vector2(0f));
        }

        private enum State
        {
            WAITING, MOUTH_OPEN, STRIKE
        }
    }
}
