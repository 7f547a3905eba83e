/*
 * Back layer of the piggy bank, drawn at 196 × 110, which damages the ship whenever its segment
 * reports a collision.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SpaceTennis.FieldOfView;

namespace SpaceTennis.LevelObjects
{
    public class PiggyBankUnder : SpaceRendererObject
    {
        private Point topLeftPt;

        public PiggyBankUnder(Point topLeftPt)
        { this.topLeftPt = topLeftPt; }

        public override void Update(GameTime gameTime, bool isCollidedWithShip)
        {
            if (isCollidedWithShip) { damageShip(); }
        }

        public override Point getDrawPointInSegment()
        { return topLeftPt; }

        /// <summary>
        /// The hit box starts at (23, 17) and is 167 × 77: 194 − 23 − 4 wide and 110 − 17 − 16
        /// high.
        /// </summary>
        public override Rectangle getCollisionRectInSegment()
        { return new Rectangle(topLeftPt.X + 23, topLeftPt.Y + 17, 194 - 23 - 4, 110 - 17 - 16); }

        public override void Draw(SpriteBatch sb, Point drawPoint)
        {
            sb.Draw(WorldSpriteHashtable.GetSprite("piggybankunder"), new Rectangle(drawPoint.X, drawPoint.Y, 196, 110), Color.White);
        }
    }
}
