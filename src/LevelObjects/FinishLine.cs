/*
 * The collision rect spans the full segment width over rows 0 to 594, so any overlap ends the
 * level, and setLevelFinished is called on each such update.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using SpaceTennis.FieldOfView;

namespace SpaceTennis.LevelObjects
{
    public class FinishLine : SpaceRendererObject
    {
        public override void Update(GameTime gameTime, bool isCollidedWithShip)
        {
            if (isCollidedWithShip)
                FieldOfViewHandler.setLevelFinished();
        }

        public override Point getDrawPointInSegment()
        {
            return new Point(0, 545);
        }

        public override Rectangle getCollisionRectInSegment()
        {
            return new Rectangle(0, 0, SpaceRendererSegment.segmentWidth, 595);
        }

        public override void Draw(SpriteBatch sb, Point drawPoint)
        {
            // Eleven 50-pixel tiles from x -10 to 540 cover the width; from y 545 they reach row
            // 620.
            for (int i = 0; i <= 10; ++i)
            {
                sb.Draw(WorldSpriteHashtable.GetSprite("finishline"), new Rectangle(i * 50 - 10, drawPoint.Y, 50, 75), Color.White);
            }
        }
    }
}
