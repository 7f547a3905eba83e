/*
 * A glowing pulse that moves 3 units per update along a fixed zigzag path in segment space and
 * damages the ship on contact. The position is worked out from the frame count each update rather
 * than added up, so frameOverride can start it part way along the path. Once it leaves the x range
 * -100 to 630 it stops updating, stays at its last point, and can no longer damage the ship.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SpaceTennis.LevelObjects
{
    public class RotaryPhoneSignal : FieldOfView.SpaceRendererObject
    {

        /// <summary>
        /// Distance per update on every leg of the path.
        /// </summary>
        protected const int speed = 3;

        protected int frame;

        protected Point currentPoint;

        public RotaryPhoneSignal(int frameOverride)
        {
            currentPoint = new Point(430, 100);
            frame = frameOverride;
        }

        public override void Update(GameTime gameTime, bool isCollidedWithShip)
        {
            // This tests the position from the previous update. The last leg runs left without
            // end, so X passes -100 at frame 590 (480 - 3·194 = -102).
            if (currentPoint.X < -100 || currentPoint.X > 630)
            {
                return;
            }
            if (isCollidedWithShip)
            {
                damageShip();
            }
            // Incremented before use, so the first update uses frameOverride + 1.
            frame++;
            int offsetFrame = frame;
            // Legs: frames 0 to 122 go left from x 430 to 64 at y 100. Frames 123 to 189 go down
            // at x 60 to y 298. Frames 190 to 329 go right along y 300 to x 477. Frames 330 to 395
            // go down at x 480 to y 495. From frame 396 on it goes left along y 500.
            if (offsetFrame < 123)
            {
                currentPoint.X = 430 - speed * offsetFrame;
                currentPoint.Y = 100;
            }
            else if (offsetFrame < 190)
            {
                offsetFrame -= 123;
                currentPoint.X = 60;
                currentPoint.Y = 100 + speed * offsetFrame;
            }
            else if (offsetFrame < 330)
            {
                offsetFrame -= 190;
                currentPoint.X = 60 + speed * offsetFrame;
                currentPoint.Y = 300; 
            }
            else if (offsetFrame < 396)
            {
                offsetFrame -= 330;
                currentPoint.X = 480;
                currentPoint.Y = 300 + speed * offsetFrame;
            }
            else
            {
                offsetFrame -= 396;
                currentPoint.X = 480 - speed * offsetFrame;
                currentPoint.Y = 500;
            }
        }

        public override Point getDrawPointInSegment()
        {
            return currentPoint;
        }

        public override Rectangle getCollisionRectInSegment()
        {
            // A 39x39 box centred on the current point.
            return new Rectangle(currentPoint.X - 19, currentPoint.Y - 19, 39, 39);
        }

        public override void Draw(SpriteBatch sb, Point drawPoint)
        {
            // Switches to additive blending for the glow, then restarts a default batch.
            sb.End();
            sb.Begin(SpriteSortMode.Immediate, BlendState.Additive);
            Color c = new Color(190, 170, 30);
            int height1 = getSizeForFrame(12, frame);
            // sin(frame/12) and sin(frame/-12) are opposites, so one star grows while the other
            // shrinks, each by up to 10 around 45.
            int height2 = getSizeForFrame(-12, frame);
            sb.Draw(WorldSpriteHashtable.GetSprite("phonesignal"), new Rectangle(drawPoint.X, drawPoint.Y, height1 + 45, height1 + 45), null, c, 0, new Vector2(22, 22), SpriteEffects.None, 0);
            // The second star is turned 45 degrees.
            sb.Draw(WorldSpriteHashtable.GetSprite("phonesignal"), new Rectangle(drawPoint.X, drawPoint.Y, height2 + 45, height2 + 45), null, c, (float)Math.PI / 4, new Vector2(22, 22), SpriteEffects.None, 0);
            sb.End();
            sb.Begin();
        }

        private int getSizeForFrame(float coefficient, int frame)
        {
            // The cast cuts toward zero, giving -10 to 10; a negative coefficient flips the sign.
            return (int)(Math.Sin(frame / coefficient) * 10);
        }

    } //RotaryPhoneSignal
}
