/*
 * A car that moves sideways by a fixed number of pixels per update, swapping between two wheel
 * sprites to animate its wheels. The segment's coarse 180 by 103 rect only decides whether finer
 * checks run. Damage needs the ship overlap to touch the body or cab sub-rect, so the rest of the
 * coarse rect is harmless.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using SpaceTennis.FieldOfView;
using SpaceTennis.Misc;

namespace SpaceTennis.LevelObjects
{
    public class AtariCar : SpaceRendererObject
    {
        private int wheelFrame, maxWheelFrame;
        private bool isShorterWheel;

        private Point topLeftPt;
        private int speed;
        private Color colour;

        public AtariCar(Point topLeftPt, int speed, int maxWheelFrame, Color colour)
        {
            this.topLeftPt = topLeftPt;
            this.speed = speed;
            this.colour = colour;
            this.maxWheelFrame = maxWheelFrame;
        }

        public override void Update(GameTime gameTime, bool isCollidedWithShip)
        {
            topLeftPt.X += speed;

            wheelFrame++;
            // With maxWheelFrame 3, wheelFrame runs 1, 2, 3 and then resets, so the wheels swap
            // every third update; a value of 1 or less swaps them every update.
            if (wheelFrame >= maxWheelFrame)
            {
                wheelFrame = 0;
                isShorterWheel ^= true;
            }

            if (isCollidedWithShip)
            {
                // For a car at (100, 200) the body covers x 105 to 215 and the cab covers x 215 to
                // 277 from y 245; at most one damage call is made per update.
                Rectangle mainBodyRect = new Rectangle(topLeftPt.X + 5, topLeftPt.Y + 2, 110, 95);
                if (shipIntersectionRect.Intersects(mainBodyRect))
                {
                    damageShip();
                    return;
                }

                Rectangle windowRect = new Rectangle(topLeftPt.X + 115, topLeftPt.Y + 45, 62, 52);
                if (shipIntersectionRect.Intersects(windowRect))
                {
                    damageShip();
                    return;
                }
            }

            return;
        }

        public override Point getDrawPointInSegment()
        {
            return topLeftPt;
        }

        public override Rectangle getCollisionRectInSegment()
        {
            return new Rectangle(topLeftPt.X, topLeftPt.Y, 180, 103);
        }

        public override void Draw(SpriteBatch sb, Point drawPoint)
        {
            // The body drops 6 pixels with the smaller wheels, while the wheel centres stay at
            // x+28 and x+151, y+83, drawn about their own centres.
            sb.Draw(WorldSpriteHashtable.GetSprite("ataricarbase"), new Rectangle(drawPoint.X, drawPoint.Y + (isShorterWheel ? 6 : 0), 180, 103), colour);
            for (int i = 0; i < 2; ++i)
            {
                Point wheelCentre = new Point(drawPoint.X + 28 + 123 * i, drawPoint.Y + 83);
                if (isShorterWheel)
                    sb.Draw(WorldSpriteHashtable.GetSprite("ataricarwheel2"), new Rectangle(wheelCentre.X, wheelCentre.Y, 29, 28), null, new Color(60, 60, 60), 0, new Vector2(14, 14), SpriteEffects.None, 0);
                else
                    sb.Draw(WorldSpriteHashtable.GetSprite("ataricarwheel1"), new Rectangle(wheelCentre.X, wheelCentre.Y, 36, 35), null, new Color(60, 60, 60), 0, new Vector2(18, 18), SpriteEffects.None, 0);
            }
        }
    }
}
