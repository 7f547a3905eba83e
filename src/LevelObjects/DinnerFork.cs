/*
 * A level hazard that slides sideways by launchSpeed each update until it passes riseStartX, then
 * climbs 3.3 units per update until its top reaches riseEndY, then slides back the other way with
 * no end. The ship is damaged on any update where it is reported as colliding, in every state. The
 * position is held as a Vector2 so the fractional rise adds up, and it is cut to whole pixels only
 * for drawing and collision.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SpaceTennis.LevelObjects
{
    public class DinnerFork : FieldOfView.SpaceRendererObject
    {

        /// <summary>
        /// The states are entered in the declared order and never go back; LAUNCHING_BACK has no
        /// exit.
        /// </summary>
        private enum State { LAUNCHING_OUT, RISING, LAUNCHING_BACK };

        /// <summary>
        /// Never set in the constructor, so it starts at the enum default, LAUNCHING_OUT, the first
        /// member.
        /// </summary>
        private State currentState;

        private Vector2 topLeftPt;

        private int riseStartX;
        private int riseEndY;

        private int launchSpeed;

        private bool flipped;

        public DinnerFork(Point topLeftPt, int riseStartX, int riseEndY, int launchSpeed, bool isFlipped)
        {
            this.topLeftPt = new Vector2(topLeftPt.X, topLeftPt.Y);
            this.riseStartX = riseStartX;
            this.riseEndY = riseEndY;
            this.launchSpeed = launchSpeed;
            this.flipped = isFlipped;
        }

        public override void Update(GameTime gameTime, bool isCollidedWithShip)
        {
            if (isCollidedWithShip)
            {
                damageShip();
            }
            switch(currentState)
            {
                case State.LAUNCHING_OUT:
                    topLeftPt.X += launchSpeed;
                    // The sign of launchSpeed decides which side of riseStartX ends the launch, so
                    // a negative speed launches leftward. With launchSpeed 0 neither test holds
                    // and the fork stays in LAUNCHING_OUT. Example: X starting at 0 with speed 10
                    // and riseStartX 95 switches after 10 updates at X 100, and the 5-unit
                    // overshoot is kept.
                    if (launchSpeed > 0 && topLeftPt.X >= riseStartX || launchSpeed < 0 && topLeftPt.X <= riseStartX)
                    {
                        currentState = State.RISING;
                    }
                    break;
                case State.RISING:
                    // Y falls, so the fork moves up the screen while rising.
                    topLeftPt.Y -= 3.3f;
                    if (topLeftPt.Y <= riseEndY)
                    {
                        currentState = State.LAUNCHING_BACK;
                    }
                    break;
                case State.LAUNCHING_BACK:
                    // This reverses the launch direction, and nothing stops it.
                    topLeftPt.X -= launchSpeed;
                    break;
            }
        }

        public override Point getDrawPointInSegment()
        {
            return new Point((int)topLeftPt.X, (int)topLeftPt.Y);
        }

        public override Rectangle getCollisionRectInSegment()
        {
            // The 130x24 box starts one pixel below the draw point, so it sits inside the 130x26
            // sprite.
            return new Rectangle((int)topLeftPt.X, (int)topLeftPt.Y + 1, 130, 24);
        }

        public override void Draw(SpriteBatch sb, Point drawPoint)
        {
            // flipped only mirrors the sprite; movement and collision do not change.
            sb.Draw(WorldSpriteHashtable.GetSprite("dinnerfork"), new Rectangle(drawPoint.X, drawPoint.Y, 130, 26), null, Color.White, 0, Vector2.Zero, flipped ? SpriteEffects.FlipHorizontally : SpriteEffects.None, 0);
        }

    }
}
