/*
 * A laser shooter at the right of its segment that repeats a cycle of idling, flashing and firing
 * a horizontal beam across X 0 to 400 at height centerY. While firing, the beam damages the ship
 * on any overlap; the shooter's body and barrel damage it only when a coarse collision is
 * reported. Draw switches the object to FINISHED once its draw point is below Y 640, after which
 * Update runs only the collision checks and neither the beam nor the flash returns.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SpaceTennis.FieldOfView;

namespace SpaceTennis.LevelObjects
{
    public class RetroLaserShot : SpaceRendererObject
    {
        /// <summary>
        /// Idle length between shots after the first cycle; a full cycle is 60 idle, 33 flashing
        /// and 51 firing frames.
        /// </summary>
        private const int idleFrames = 60;

        enum State
        {
            IDLE,
            FLASHING,
            SHOOTING,
            FINISHED
        }

        State currentState;
        
        int frame;
        int centerY;

        /// <summary>
        /// currentState starts at IDLE, the enum's default; frame counts down from beginIdleFrames,
        /// and because the test is for exactly zero a start value of zero or less never leaves
        /// IDLE.
        /// </summary>
        public RetroLaserShot(int Ypos, int beginIdleFrames)
        {
            centerY = Ypos;
            frame = beginIdleFrames;
        }

        public override void Update(GameTime gameTime, bool isCollidedWithShip)
        {
            //animate multiple stages
            switch (currentState)
            {
                case State.IDLE:
                    frame--;
                    if (frame == 0)
                    {
                        currentState = State.FLASHING;
                    }
                    break;
                case State.FLASHING:
                    frame++;
                    // frame enters FLASHING at 0, so this stage lasts 33 frames.
                    if (frame > 32)
                    {
                        frame = 0;
                        currentState = State.SHOOTING;
                        Audio.MusicHandler.playSoundEffect("retrobeamshot");
                    }
                    break;
                case State.SHOOTING:
                    frame++;
                    if (frame > 50)
                    {
                        frame = idleFrames;
                        currentState = State.IDLE;
                    }
                    // The beam is tested against the ship directly, without waiting for
                    // isCollidedWithShip, on every firing frame including the one that ends
                    // firing.
                    if (shipIntersectionRect.Intersects(new Rectangle(0, centerY - 9, 400, 9 * 2)))
                    {
                        damageShip();
                        return;
                    }
                    break;
            }
            if (isCollidedWithShip)
            {
                // Two boxes approximate the shooter: the 86x84 body from X 459 and the 59x30
                // barrel from X 400 up to the body.
                if (shipIntersectionRect.Intersects(new Rectangle(459, centerY - 42, 86, 84)))
                {
                    damageShip();
                    return;
                }
                else if (shipIntersectionRect.Intersects(new Rectangle(400, centerY - 15, 59, 30)))
                {
                    damageShip();
                }
            }
        }

        public override Point getDrawPointInSegment()
        {
            return new Point(530, (int)centerY);
        }

        public override Rectangle getCollisionRectInSegment()
        {
            //the laser line and the shooter
            return new Rectangle(0, (int)centerY - 42, 400 + 130, 84);
        }

        public override void Draw(SpriteBatch sb, Point drawPoint)
        {
            //stop moving/drawing once offscreen
            if (drawPoint.Y > 640)
            {
                currentState = State.FINISHED;
                return;
            }

            if (currentState == State.SHOOTING)
            {
                // The outer layer is 18 or 12 pixels tall, switching every 3 frames; the inner
                // layer is 8 pixels thinner.
                int thickness = 9;
                //draw both "flickering" layers of laser
                if (frame % 6 < 3)
                {
                    thickness -= 3;
                }
                sb.Draw(WorldSpriteHashtable.GetSprite("whitepixel"), new Rectangle(0, drawPoint.Y - thickness, 400, thickness * 2), new Color(240, 82, 120));
                thickness -= 4;
                sb.Draw(WorldSpriteHashtable.GetSprite("whitepixel"), new Rectangle(0, drawPoint.Y - thickness, 400, thickness * 2), new Color(255, 134, 160));
            }

            //draw base
            sb.Draw(WorldSpriteHashtable.GetSprite("retro/shooter1"), new Rectangle(drawPoint.X, drawPoint.Y, 146, 84), null, Color.White, 0, new Vector2(135, 42), SpriteEffects.None, 0);
            //if flashing
            if ((currentState == State.FLASHING && frame % 16 < 8) || currentState == State.SHOOTING)
            { 
                // The lit overlay shows for 8 of every 16 frames while flashing and on every
                // firing frame.
                sb.Draw(WorldSpriteHashtable.GetSprite("retro/shooter2"), new Rectangle(drawPoint.X, drawPoint.Y, 146, 84), null, Color.White, 0, new Vector2(135, 42), SpriteEffects.None, 0);
            }

        }

    }
} //end namespace
