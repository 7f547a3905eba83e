/*
 * A hazard block with an optional spike that stabs out and back in one of four directions. The
 * spike offset comes from ShinyXStabbyMotion's static frame counter, so every block stabs in step.
 * Update and Draw both place the spike from that same offset, so its hit box follows the drawing.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SpaceTennis.FieldOfView;
using SpaceTennis.Misc;

namespace SpaceTennis.LevelObjects
{
    public class ShinyXBlock : SpaceRendererObject
    {
        private ShinyXBlockArrowType arrow;
        private Point centrePt;

        public ShinyXBlock(Point centrePt, ShinyXBlockArrowType direction)
        {
            this.centrePt = centrePt;
            arrow = direction;
        }

        public override void Update(GameTime gameTime, bool isCollidedWithShip)
        {
            if (isCollidedWithShip)
            {
                // The 50x50 body, the same area getBlockRect returns, is checked first and always
                // damages.
                if (shipIntersectionRect.Intersects(new Rectangle(centrePt.X - 25, centrePt.Y - 25, 50, 50)))
                {
                    damageShip();
                    return;
                }
                if (arrow == ShinyXBlockArrowType.NONE)
                    return;

                // The offset runs from -21 to 21 and is truncated toward zero. For LEFT at offset
                // 21 the spike box spans centre-19 to centre+18; at -21 it spans centre-61 to
                // centre-24.
                int offset = (int)ShinyXStabbyMotion.getOffsetForFrame();
                Rectangle arrowRect;
                switch (arrow)
                {
                    case ShinyXBlockArrowType.LEFT:
                        arrowRect = new Rectangle(centrePt.X - 40 + offset, centrePt.Y - 18, 37, 36);
                        break;
                    case ShinyXBlockArrowType.UP:
                        arrowRect = new Rectangle(centrePt.X - 18, centrePt.Y - 40 + offset, 36, 37);
                        break;
                    case ShinyXBlockArrowType.RIGHT:
                        arrowRect = new Rectangle(centrePt.X - offset, centrePt.Y - 18, 37, 36);
                        break;
                    case ShinyXBlockArrowType.DOWN:
                    // DOWN and any other value share this case.
                    default:
                        arrowRect = new Rectangle(centrePt.X - 18, centrePt.Y - offset, 36, 37);
                        break;
                }
                if (shipIntersectionRect.Intersects(arrowRect))
                {
                    damageShip();
                }
            }
        }

        public override Point getDrawPointInSegment()
        {
            return centrePt;
        }

        public override Rectangle getCollisionRectInSegment()
        {
            // A 120x120 square centred on the block.
            return new Rectangle(centrePt.X - 60, centrePt.Y - 60, 120, 120);
        }

        /// <summary>
        /// The body rectangle alone, without the spike.
        /// </summary>
        public Rectangle getBlockRect()
        {
            return new Rectangle(centrePt.X - 25, centrePt.Y - 25, 50, 50);
        }

        public override void Draw(SpriteBatch sb, Point drawPoint)
        {
            // The spike is drawn first, so the block covers its base.
            if (arrow != ShinyXBlockArrowType.NONE)
                drawArrow(sb, drawPoint);

            sb.Draw(WorldSpriteHashtable.GetSprite("shinyxblock2"), new Rectangle(drawPoint.X, drawPoint.Y, 50, 50), null,
                Color.White, 0f, new Vector2(25, 25), SpriteEffects.None, 0f);
        }

        private void drawArrow(SpriteBatch sb, Point drawPoint)
        {
            // Each direction uses the same offset sign here as its collision box in Update.
            float offset = ShinyXStabbyMotion.getOffsetForFrame();
            SpriteEffects effects;
            float rotation;
            Point arrowPt;
            // LEFT uses the spike sprite unchanged. The other directions rotate it a quarter, half
            // or three-quarter turn (4.712389 is 3π/2), with a vertical flip for UP and RIGHT.
            // Origin (40, 18) is the pivot for every direction.
            switch (arrow)
            {
                case ShinyXBlockArrowType.LEFT:
                    effects = SpriteEffects.None;
                    rotation = 0f;
                    arrowPt = new Point(drawPoint.X + (int)offset, drawPoint.Y);
                    break;
                case ShinyXBlockArrowType.UP:
                    effects = SpriteEffects.FlipVertically;
                    rotation = MathHelper.PiOver2;
                    arrowPt = new Point(drawPoint.X, drawPoint.Y + (int)offset);
                    break;
                case ShinyXBlockArrowType.RIGHT:
                    effects = SpriteEffects.FlipVertically;
                    rotation = MathHelper.Pi;
                    arrowPt = new Point(drawPoint.X - (int)offset, drawPoint.Y);
                    break;
                case ShinyXBlockArrowType.DOWN:
                default:
                    effects = SpriteEffects.None;
                    rotation = 4.712389f;
                    arrowPt = new Point(drawPoint.X, drawPoint.Y - (int)offset);
                    break;
            }
            sb.Draw(WorldSpriteHashtable.GetSprite("shinyxblock2-stab"), new Rectangle(arrowPt.X, arrowPt.Y, 42, 36), null,
                Color.White, rotation, new Vector2(40, 18), effects, 0f);
        }
    }
}
