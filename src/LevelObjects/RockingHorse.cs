using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SpaceTennis.FieldOfView;

namespace SpaceTennis.LevelObjects
{
    /// <summary>
    /// Rocking horse that crosses the segment by xSpeed each frame while rocking on its runners;
    /// any ship contact damages. The sprite faces left unless flipped.
    /// </summary>
    public class RockingHorse : SpaceRendererObject
    {
        private const int width = 150, height = 130;

        private Point topLeftPt;
        private bool flip;
        private int xSpeed;
        private int frame;

        public RockingHorse(Point topLeftPt, bool flip, int xSpeed, bool rockBackFirst)
        {
            this.topLeftPt = topLeftPt;
            this.flip = flip;
            this.xSpeed = xSpeed;
            // Half a rocking cycle apart, so the two directions of rock start opposite.
            frame = rockBackFirst ? 47 : 0;
        }

        public override void Update(GameTime gameTime, bool isCollidedWithShip)
        {
            topLeftPt.X += xSpeed;
            frame++;
            if (isCollidedWithShip)
            {
                damageShip();
            }
        }

        public override Point getDrawPointInSegment()
        {
            return topLeftPt;
        }

        public override Rectangle getCollisionRectInSegment()
        {
            // Trimmed a little, since the tilted sprite leaves its corners empty.
            return new Rectangle(topLeftPt.X + 15, topLeftPt.Y + 10, width - 30, height - 10);
        }

        public override void Draw(SpriteBatch sb, Point drawPoint)
        {
            // Rocks about the middle of the runners, up to 0.25 radians each way.
            float rotation = (float)Math.Sin(frame / 15f) * 0.25f;
            Texture2D tex = WorldSpriteHashtable.GetSprite("rockinghorse");
            sb.Draw(tex, new Rectangle(drawPoint.X + width / 2, drawPoint.Y + height, width, height), null, Color.White,
                rotation, new Vector2(tex.Width / 2f, tex.Height), flip ? SpriteEffects.FlipHorizontally : SpriteEffects.None, 0f);
        }
    }
}
