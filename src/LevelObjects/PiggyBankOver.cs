/*
 * Front layer of the piggy bank, drawn at 196 × 110 with no hit area. Every 115 updates it plays a
 * sound and adds three coins to its segment under itself.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SpaceTennis.Audio;
using SpaceTennis.FieldOfView;

namespace SpaceTennis.LevelObjects
{
    public class PiggyBankOver : SpaceRendererObject
    {
        private const int maxFrame = 115;
        private Point topLeftPt;
        private int frame;

        public PiggyBankOver(Point topLeftPt)
        { this.topLeftPt = topLeftPt; }

        public override void Update(GameTime gameTime, bool isCollidedWithShip)
        {
            // Because of the pre-increment, the first burst comes on the 115th update; frame is
            // then zeroed, so the burst repeats every 115 updates.
            if (++frame == maxFrame)
            {
                MusicHandler.playSoundEffect("piggybank");

                frame = 0;
                for (int i = 0; i < 3; i++)
                {
                    // All three coins start at the slot point, offset (113, 38) from the top left,
                    // and each picks its own random velocity.
                    linkedSegment.addObjectToSegmentUnder(new PiggyBankCoin(new Point(topLeftPt.X + 113, topLeftPt.Y + 38)), this);
                }
            }
        }

        public override Point getDrawPointInSegment()
        { return topLeftPt; }

        /// <summary>
        /// A zero-size rectangle, so this layer adds no collision area.
        /// </summary>
        public override Rectangle getCollisionRectInSegment()
        { return new Rectangle(topLeftPt.X, topLeftPt.Y, 0, 0); }

        public override void Draw(SpriteBatch sb, Point drawPoint)
        {
            sb.Draw(WorldSpriteHashtable.GetSprite("piggybankover"), new Rectangle(drawPoint.X, drawPoint.Y, 196, 110), Color.White);
        }
    }
}
