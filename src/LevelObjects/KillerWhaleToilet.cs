/*
 * A static obstacle drawn as a 200 × 198 sprite at a fixed point, optionally mirrored, which
 * damages the ship whenever its segment reports a collision.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SpaceTennis.FieldOfView;

namespace SpaceTennis.LevelObjects
{
    public class KillerWhaleToilet : SpaceRendererObject
    {
        private Point topLeftPt;
        private bool flip;

        public KillerWhaleToilet(Point topLeftPt, bool flip)
        { this.topLeftPt = topLeftPt; this.flip = flip; }

        /// <summary>
        /// Damage is applied on every update for as long as the collision lasts, and the object
        /// itself never changes state.
        /// </summary>
        public override void Update(GameTime gameTime, bool isCollidedWithShip)
        {
            if (isCollidedWithShip) { damageShip(); }
        }

        public override Point getDrawPointInSegment()
        { return topLeftPt; }

        /// <summary>
        /// The hit box covers only the lower right of the 200 x 198 sprite, or the lower left
        /// when flip mirrors the drawing.
        /// </summary>
        public override Rectangle getCollisionRectInSegment()
        { return new Rectangle(topLeftPt.X + (flip ? 200 - 185 : 40), topLeftPt.Y + 100, 185 - 40, 190 - 100); }

        public override void Draw(SpriteBatch sb, Point drawPoint)
        {
            // Mirroring is done with SpriteEffects, so one texture and one rectangle serve both
            // orientations.
            sb.Draw(WorldSpriteHashtable.GetSprite("killerwhaletoilet"), new Rectangle(drawPoint.X, drawPoint.Y, 200, 198), null, Color.White, 0, Vector2.Zero, 
                flip ? SpriteEffects.FlipHorizontally : SpriteEffects.None, 0.0f);
        }
    }
}
