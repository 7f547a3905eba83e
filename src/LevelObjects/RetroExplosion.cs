using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SpaceTennis.FieldOfView;

namespace SpaceTennis.LevelObjects
{
    /// <summary>
    /// Blocky arcade burst: eight square chunks fly out to size pixels, flickering between two
    /// colours, and vanish after maxFrame frames. It has no collision.
    /// </summary>
    public class RetroExplosion : SpaceRendererObject
    {
        private const int maxFrame = 18;
        private Point centrePoint;
        private int size;
        private Color colourA, colourB;
        private int frame;

        public RetroExplosion(Point centre, int size, Color colourA, Color colourB)
        {
            centrePoint = centre;
            this.size = size;
            this.colourA = colourA;
            this.colourB = colourB;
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
            // The colour swaps every 3 frames; the chunks shrink as they fly out.
            Color colour = (frame / 3) % 2 == 0 ? colourA : colourB;
            int distance = size * frame / maxFrame;
            int chunk = Math.Max(size / 3 * (maxFrame - frame) / maxFrame, 2);
            for (int i = 0; i < 8; i++)
            {
                float angle = i * MathHelper.PiOver4;
                int x = drawPoint.X + (int)(Math.Cos(angle) * distance);
                int y = drawPoint.Y + (int)(Math.Sin(angle) * distance);
                sb.Draw(WorldSpriteHashtable.GetSprite("whitepixel"), new Rectangle(x - chunk / 2, y - chunk / 2, chunk, chunk), colour);
            }
        }
    }
}
