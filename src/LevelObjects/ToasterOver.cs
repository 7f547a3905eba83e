/*
 * Places a static toaster that damages the ship on any contact. Its collision box is the 124 by 74
 * sprite inset 4 pixels at the left and 10 at the top, ending 4 pixels short on the right and
 * flush at the bottom.
 */
using SpaceTennis.FieldOfView;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SpaceTennis.LevelObjects
{
    public class ToasterOver : SpaceRendererObject
    {
        private Point topLeftPt;

        public ToasterOver(Point topLeftPt)
        {
            this.topLeftPt = topLeftPt;
        }

        public override void Update(GameTime gameTime, bool isCollidedWithShip)
        {
            if (isCollidedWithShip)
                damageShip();
        }

        public override Point getDrawPointInSegment()
        {
            return this.topLeftPt;
        }

        public override Rectangle getCollisionRectInSegment()
        {
            return new Rectangle(topLeftPt.X + 4, topLeftPt.Y + 10, 116, 64);
        }

        public override void Draw(SpriteBatch sb, Point drawPoint)
        {
            sb.Draw(WorldSpriteHashtable.GetSprite("toaster-over"), new Rectangle(drawPoint.X, drawPoint.Y, 124, 74), Color.White);
        }
    }
}
