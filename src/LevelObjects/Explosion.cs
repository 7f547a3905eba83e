using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SpaceTennis.FieldOfView;

namespace SpaceTennis.LevelObjects
{
    /// <summary>
    /// Glowing burst that grows to size pixels in radius and fades out over maxFrame frames,
    /// throwing eight sparks outward. It has no collision.
    /// </summary>
    public class Explosion : SpaceRendererObject
    {
        private const int maxFrame = 30;
        private Point centrePoint;
        private Color colour;
        private float size;
        private int frame;

        public Explosion(Point centreInSegment, Color colour, float size)
        {
            centrePoint = centreInSegment;
            this.colour = colour;
            this.size = size;
        }

        public override void Update(GameTime gameTime, bool isCollidedWithShip)
        {
            if (frame <= maxFrame)
                frame++;
        }

        public override Point getDrawPointInSegment()
        {
            return centrePoint;
        }

        public override Rectangle getCollisionRectInSegment()
        {
            return new Rectangle(0, 0, 0, 0);
        }

        public override void Draw(SpriteBatch sb, Point drawPoint)
        {
            if (frame > maxFrame)
                return;
            float progress = (float)frame / maxFrame;
            // The radius rises fast at first and slows towards full size.
            float radius = size * (0.3f + 0.7f * (float)Math.Sqrt(progress));
            float alpha = 1f - progress;
            Texture2D glow = WorldSpriteHashtable.GetSprite("bullethellglow");
            Vector2 origin = new Vector2(glow.Width / 2f, glow.Height / 2f);

            // Additive like the other glows; the caller's default batch is reopened afterwards.
            sb.End();
            sb.Begin(SpriteSortMode.BackToFront, BlendState.Additive);
            sb.Draw(glow, new Rectangle(drawPoint.X, drawPoint.Y, (int)(radius * 2), (int)(radius * 2)),
                null, colour * alpha, 0f, origin, SpriteEffects.None, 0f);
            // A white core that burns out in the first half.
            sb.Draw(glow, new Rectangle(drawPoint.X, drawPoint.Y, (int)radius, (int)radius),
                null, Color.White * Math.Max(1f - progress * 2, 0f), 0f, origin, SpriteEffects.None, 0f);
            int sparkSize = (int)(size / 4);
            for (int i = 0; i < 8; i++)
            {
                Vector2 spark = new Vector2((float)Math.Cos(i * MathHelper.PiOver4), (float)Math.Sin(i * MathHelper.PiOver4)) * radius * 1.2f;
                sb.Draw(glow, new Rectangle(drawPoint.X + (int)spark.X, drawPoint.Y + (int)spark.Y, sparkSize, sparkSize),
                    null, colour * alpha, 0f, origin, SpriteEffects.None, 0f);
            }
            sb.End();
            sb.Begin();
        }
    }
}
