/*
 * Scrolling laundry obstacles. Clothesline only draws a grey 600 by 2 line at its Y and never
 * collides. ClothesBase gives each garment a constant sideways drift and damages the ship whenever
 * the segment reports any overlap with its collision rect. Each subclass supplies that rect and
 * draws its sprite with two pegs hanging 10 pixels above the top edge.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using SpaceTennis.FieldOfView;

namespace SpaceTennis.LevelObjects
{
    public class Clothesline : SpaceRendererObject
    {
        private int Y;

        public Clothesline(int yPt)
        {
            Y = yPt;
        }

        public override void Update(GameTime gameTime, bool isCollidedWithShip)
        {
        }

        public override Point getDrawPointInSegment()
        {
            return new Point(0, Y);
        }

        public override Rectangle getCollisionRectInSegment()
        {
            // A zero-sized rect gives no overlap with the ship, so the line is pure decoration.
            return new Rectangle(0, 0, 0, 0);
        }

        public override void Draw(SpriteBatch sb, Point drawPoint)
        {
            sb.Draw(WorldSpriteHashtable.GetSprite("whitepixel"), new Rectangle(drawPoint.X, drawPoint.Y, 600, 2), new Color(100, 100, 120));
        }
    }

    public abstract class ClothesBase : SpaceRendererObject
    {
        protected Point topLeftPt;
        protected int speed;
        /// <summary>
        /// Static, so every garment shares one peg colour.
        /// </summary>
        protected static Color pegColour = new Color(200, 160, 50);
        public ClothesBase(Point topLeftPt, int horizontalSpeed)
        {
            this.topLeftPt = topLeftPt;
            this.speed = horizontalSpeed;
        }

        public override void Update(GameTime gameTime, bool isCollidedWithShip)
        {
            // The check uses the overlap found before this update's move, and there is no intact
            // flag, so damageShip is called on every update the overlap lasts.
            if (isCollidedWithShip)
            {
                damageShip();
            }

            // A negative speed drifts left; nothing here stops the garment at the segment edge.
            topLeftPt.X += speed;

            return;
        }

        public override Point getDrawPointInSegment()
        {
            return topLeftPt;
        }
    }

    public class ClothesUndies : ClothesBase
    {
        public ClothesUndies(Point topLeftPt, int horizSpeed) : base(topLeftPt, horizSpeed) { }
        public override Rectangle getCollisionRectInSegment()
        {
            // Rect and sprite are both shifted 3 pixels up. The rect also starts 3 pixels in and
            // is 80 wide against an 86-wide sprite, leaving 3 pixels clear on each side.
            return new Rectangle(topLeftPt.X + 3, topLeftPt.Y - 3, 80, 50);
        }

        public override void Draw(SpriteBatch sb, Point drawPoint)
        {
            sb.Draw(WorldSpriteHashtable.GetSprite("clothes-undies"), new Rectangle(drawPoint.X, drawPoint.Y - 3, 86, 50), new Color(180, 185, 200));
            for (int i = 0; i < 2; ++i)
            {
                // Pegs span y-10 to y+6, so their upper part lies above the collision rect; here
                // they sit at x+10 and x+70.
                sb.Draw(WorldSpriteHashtable.GetSprite("clothes-peg"), new Rectangle(drawPoint.X + 10 + i * 60, drawPoint.Y - 10, 8, 16), pegColour);
            }
        }
    }

    public class ClothesPants : ClothesBase
    {
        public ClothesPants(Point topLeftPt, int horizSpeed) : base(topLeftPt, horizSpeed) { }
        public override Rectangle getCollisionRectInSegment()
        {
            // The collision rect matches the 70 by 94 sprite exactly.
            return new Rectangle(topLeftPt.X, topLeftPt.Y, 70, 94);
        }

        public override void Draw(SpriteBatch sb, Point drawPoint)
        {
            sb.Draw(WorldSpriteHashtable.GetSprite("clothes-pants"), new Rectangle(drawPoint.X, drawPoint.Y, 70, 94), new Color(100, 120, 230));
            for (int i = 0; i < 2; ++i)
            {
                sb.Draw(WorldSpriteHashtable.GetSprite("clothes-peg"), new Rectangle(drawPoint.X + 10 + i * 40, drawPoint.Y - 10, 8, 16), pegColour);
            }
        }
    }

    public class ClothesSinglet : ClothesBase
    {
        public ClothesSinglet(Point topLeftPt, int horizSpeed) : base(topLeftPt, horizSpeed) { }
        public override Rectangle getCollisionRectInSegment()
        {
            return new Rectangle(topLeftPt.X, topLeftPt.Y, 73, 102);
        }

        public override void Draw(SpriteBatch sb, Point drawPoint)
        {
            sb.Draw(WorldSpriteHashtable.GetSprite("clothes-singlet"), new Rectangle(drawPoint.X, drawPoint.Y, 73, 102), new Color(70, 170, 70));
            for (int i = 0; i < 2; ++i)
            {
                sb.Draw(WorldSpriteHashtable.GetSprite("clothes-peg"), new Rectangle(drawPoint.X + 10 + i * 45, drawPoint.Y - 10, 8, 16), pegColour);
            }
        }
    }

    public class ClothesShirt : ClothesBase
    {
        public ClothesShirt(Point topLeftPt, int horizSpeed) : base(topLeftPt, horizSpeed) { }
        public override Rectangle getCollisionRectInSegment()
        {
            // The rect starts 10 pixels in and is 114 wide against a 134-wide sprite, leaving a
            // 10-pixel margin on each side.
            return new Rectangle(topLeftPt.X + 10, topLeftPt.Y, 114, 100);
        }

        public override void Draw(SpriteBatch sb, Point drawPoint)
        {
            sb.Draw(WorldSpriteHashtable.GetSprite("clothes-tshirt"), new Rectangle(drawPoint.X, drawPoint.Y, 134, 100), new Color(200, 90, 80));
            for (int i = 0; i < 2; ++i)
            {
                // Pegs sit at x+40 and x+85, nearer the middle of the wider sprite.
                sb.Draw(WorldSpriteHashtable.GetSprite("clothes-peg"), new Rectangle(drawPoint.X + 40 + i * 45, drawPoint.Y - 10, 8, 16), pegColour);
            }
        }
    }

    public class ClothesBoardies : ClothesBase
    {
        public ClothesBoardies(Point topLeftPt, int horizSpeed) : base(topLeftPt, horizSpeed) { }
        public override Rectangle getCollisionRectInSegment()
        {
            // Matches the 96 by 70 sprite; the pegs below sit at x+15 and x+70.
            return new Rectangle(topLeftPt.X, topLeftPt.Y, 96, 70);
        }

        public override void Draw(SpriteBatch sb, Point drawPoint)
        {
            sb.Draw(WorldSpriteHashtable.GetSprite("clothes-boardies"), new Rectangle(drawPoint.X, drawPoint.Y, 96, 70), Color.White);
            for (int i = 0; i < 2; ++i)
            {
                sb.Draw(WorldSpriteHashtable.GetSprite("clothes-peg"), new Rectangle(drawPoint.X + 15 + i * 55, drawPoint.Y - 10, 8, 16), pegColour);
            }
        }
    }
}
