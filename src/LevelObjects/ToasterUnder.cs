/*
 * Draws a 124 by 74 toaster sprite at its top-left point and does nothing else: Update is empty,
 * so it never damages the ship, and its collision rectangle has zero size at the origin.
 */
using SpaceTennis.FieldOfView;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SpaceTennis.LevelObjects
{
    public class ToasterUnder : SpaceRendererObject
    {
        private Point topLeftPt;

        public ToasterUnder(Point topLeftPt)
        {
            this.topLeftPt = topLeftPt;
        }

        public override void Update(GameTime gameTime, bool isCollidedWithShip)
        {
        }

        public override Point getDrawPointInSegment()
        {
            return this.topLeftPt;
        }

        public override Rectangle getCollisionRectInSegment()
        {
            return new Rectangle(0, 0, 0, 0);
        }

        public override void Draw(SpriteBatch sb, Point drawPoint)
        {
            sb.Draw(WorldSpriteHashtable.GetSprite("toaster-under"), new Rectangle(drawPoint.X, drawPoint.Y, 124, 74), Color.White);
        }
    }
}
