/*
 * Counts frames up to one past maxFrame and, until then, draws dotCount glow dots on a circle
 * around the fixed centre, with radius and brightness both set from frame / maxFrame. Once the
 * count passes maxFrame, the object draws nothing but stays in place.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SpaceTennis.FieldOfView;

namespace SpaceTennis.LevelObjects
{
    /// <summary>
    /// Shock ring of glowing dots left where the ship blew up; it races outward and fades over
    /// maxFrame frames. It has no collision.
    /// </summary>
    public class ShipExplosionRing : SpaceRendererObject
    {
        private const int maxFrame = 40;
        private const int dotCount = 24;
        private Point centrePoint;
        private int frame;

        public ShipExplosionRing(Point ptInSeg)
        {
            centrePoint = ptInSeg;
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
            // At frame 20, progress is 0.5, so the radius is 260 x (1 - 0.25) = 195 and the dots
            // are at half brightness.
            float progress = (float)frame / maxFrame;
            // The ring slows as it grows, reaching a 260 pixel radius.
            float radius = 260f * (1f - (1f - progress) * (1f - progress));
            Color dotColour = new Color(200, 220, 255) * (1f - progress);
            Texture2D dot = WorldSpriteHashtable.GetSprite("ship-engineparticle");
            Vector2 origin = new Vector2(dot.Width / 2f, dot.Height / 2f);

            // The batch is ended and reopened additively so the dots brighten what lies beneath;
            // the plain Begin at the end hands the caller a default batch again.
            sb.End();
            sb.Begin(SpriteSortMode.BackToFront, BlendState.Additive);
            for (int i = 0; i < dotCount; i++)
            {
                // 24 dots give a step of 15 degrees.
                float angle = MathHelper.TwoPi * i / dotCount;
                sb.Draw(dot, new Rectangle(drawPoint.X + (int)(Math.Cos(angle) * radius), drawPoint.Y + (int)(Math.Sin(angle) * radius), 24, 24),
                    null, dotColour, 0f, origin, SpriteEffects.None, 0f);
            }
            sb.End();
            sb.Begin();
        }
    }
}
