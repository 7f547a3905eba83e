/*
 * A neon snail that inches rightward in pulses and alternates between two sprites. When the ship
 * overlaps its coarse box, it tests a circle and three rectangles for the actual hit. frame runs
 * over a 60-frame cycle: each 30-frame half moves the snail the same way, while the half chooses
 * the sprite.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SpaceTennis.LevelObjects
{
    public class NeonGardenSnail: NeonObject
    {
        private const int maxFrame = 30;

        private int frame;
        private Vector2 position;
        private float speed;

        public NeonGardenSnail(Point centrePoint, float speed, int frame)
        {
            this.frame = frame;
            this.speed = speed;
            position = new Vector2(centrePoint.X, centrePoint.Y);
        }

        public override void Update(GameTime gameTime, bool isCollidedWithShip)
        {
            // realFrame/8 stays below π only up to realFrame 25, so the snail moves on realFrames
            // 1 to 25 of each half and holds still otherwise; negative velocities are dropped, so
            // it never moves left.
            frame = (frame + 1) % (maxFrame * 2);
            int realFrame = frame % maxFrame;
            float horizVel = (float)Math.Sin(realFrame/8f) * speed;
            if (horizVel > 0f)
                position.X += horizVel;
            if (isCollidedWithShip)
            {
                // Offsets are from the sprite's top-left; each check returns after damaging, so
                // the ship is damaged at most once per update.
                if (Misc.StaticUtilities.circleIntersectsWithRect(new Point((int)position.X + 94, (int)position.Y + 64), 66, shipIntersectionRect))
                {
                    damageShip();
                    return;
                }
                // body
                Rectangle bodyCheck = new Rectangle((int)position.X + 6, (int)position.Y + 91, 68, 33);
                if (bodyCheck.Intersects(shipIntersectionRect))
                {
                    damageShip();
                    return;
                }
                // shell
                bodyCheck = new Rectangle((int)position.X + 100, (int)position.Y + 82, 116, 40);
                if (bodyCheck.Intersects(shipIntersectionRect))
                {
                    damageShip();
                    return;
                }
                // eyes
                bodyCheck = new Rectangle((int)position.X + 186, (int)position.Y + 47, 33, 37);
                if (bodyCheck.Intersects(shipIntersectionRect))
                {
                    damageShip();
                    return;
                }
            }
        }

        public override Point getDrawPointInSegment()
        {
            return new Point((int)position.X, (int)position.Y);
        }

        public override Rectangle getCollisionRectInSegment()
        {
            return new Rectangle((int)position.X, (int)position.Y, 225, 128);
        }

        public override void Draw(SpriteBatch sb, Point drawPoint)
        {
            drawNeon(sb, (frame < maxFrame ? "neon/snail1" : "neon/snail2"), (frame < maxFrame ? "neon/snail1-glow" : "neon/snail2-glow"), 
                new Rectangle(drawPoint.X, drawPoint.Y, 225, 128), 0f, Vector2.Zero);
        }
    }
}
