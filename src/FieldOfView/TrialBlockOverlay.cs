/*
 * A segment object that never collides and, only while GameFlowHandler reports trial mode, draws a
 * 320 by 320 preview sprite at the top-left, ignoring the draw point it is given.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SpaceTennis.FieldOfView
{
    public class TrialBlockOverlay : SpaceRendererObject
    {
        public override void Update(GameTime gameTime, bool isCollidedWithShip) { /* do nothing */ }

        public override Point getDrawPointInSegment() { return new Point(0, 0); }

        public override Rectangle getCollisionRectInSegment() { return new Rectangle(0, 0, 0, 0); }

        public override void Draw(SpriteBatch sb, Point drawPoint)
        {
            if (GameFlowHandler.inTrial())
                sb.Draw(WorldSpriteHashtable.GetSprite("trialblock-preview"), new Rectangle(0, 0, 320, 320), Color.White);
        }
    }
}
