/*
 * Draws a static wire of thin dark lines and corner pieces, with no behaviour and no collision
 * area. Its draw point is (0,0), so all positions are segment coordinates. They follow the route
 * RotaryPhoneSignal travels: left along y 100, down at x 60, right along y 300, down near x 480,
 * then left along y 500 to x 0.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SpaceTennis.LevelObjects
{
    public class RotaryPhoneLine : FieldOfView.SpaceRendererObject
    {
        public override void Update(GameTime gameTime, bool isCollidedWithShip)
        {
            //dummy
        }

        public override Point getDrawPointInSegment()
        {
            return new Point(0, 0);
        }

        public override Rectangle getCollisionRectInSegment()
        {
            // An empty rectangle, since the wire is only decoration.
            return new Rectangle(0, 0, 0, 0);
        }

        public override void Draw(SpriteBatch sb, Point drawPoint)
        {
            Color c = new Color(60, 60, 70);
            // Three horizontal runs, each 400 long from x 70 to 470, at y 100, 300 and 500.
            for (int i = 0; i < 3; i++)
            {
                sb.Draw(WorldSpriteHashtable.GetSprite("whitepixel"), new Rectangle(drawPoint.X + 70, drawPoint.Y + 100 + 200 * i, 400, 2), c);
            }
            // 10x10 corner pieces flipped to face each turn: at (60,100), (60,292), (470,300) and
            // (470,492).
            sb.Draw(WorldSpriteHashtable.GetSprite("phonelinecorner"), new Rectangle(drawPoint.X + 60, drawPoint.Y + 100, 10, 10), c);
            sb.Draw(WorldSpriteHashtable.GetSprite("phonelinecorner"), new Rectangle(drawPoint.X + 60, drawPoint.Y + 292, 10, 10), null, c, 0, Vector2.Zero, SpriteEffects.FlipVertically, 0);
            sb.Draw(WorldSpriteHashtable.GetSprite("phonelinecorner"), new Rectangle(drawPoint.X + 470, drawPoint.Y + 300, 10, 10), null, c, 0, Vector2.Zero, SpriteEffects.FlipHorizontally, 0);
            sb.Draw(WorldSpriteHashtable.GetSprite("phonelinecorner"), new Rectangle(drawPoint.X + 470, drawPoint.Y + 492, 10, 10), null, c, 0, Vector2.Zero, SpriteEffects.FlipHorizontally | SpriteEffects.FlipVertically, 0);
            for (int i = 0; i < 2; i++)
            {
                // Vertical runs: i 0 at x 60 from y 110 to 292, and i 1 at x 478 from y 310 to
                // 492, each 182 long.
                sb.Draw(WorldSpriteHashtable.GetSprite("whitepixel"), new Rectangle(drawPoint.X + 60 + 418 * i, drawPoint.Y + 110 + 200 * i, 2, 182), c);
            }
            // The last run goes from x 0 to 70 along y 500, to the left edge of the segment.
            sb.Draw(WorldSpriteHashtable.GetSprite("whitepixel"), new Rectangle(drawPoint.X, drawPoint.Y + 500, 70, 2), c);
        }

    } //RotaryPhoneLine
}
