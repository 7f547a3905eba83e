/*
 * Places a stationary sun hazard that damages the ship and triggers the renderer's sun impact
 * effect whenever the ship rectangle touches a 62-pixel circle at its centre, while a frame
 * counter makes its glow pulse.
 */
using System;
using SpaceTennis.FieldOfView;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SpaceTennis.Audio;
using SpaceTennis.Misc;

namespace SpaceTennis.LevelObjects
{
    public class Sun : SpaceRendererObject
    {
        Point centrePoint;
        int frame;

        public Sun(Point centrePoint)
        {
            this.centrePoint = centrePoint;
            frame = 0;
        }

        public override void Update(GameTime gameTime, bool isCollidedWithShip)
        {
            if(isCollidedWithShip && StaticUtilities.circleIntersectsWithRect(centrePoint, 62, shipIntersectionRect))
            {
                damageShip();
                linkedSegment.getLinkedRenderer().playSunImpact();
            }

            frame++;
        }

        public override Point getDrawPointInSegment()
        {
            return centrePoint;
        }

        public override Rectangle getCollisionRectInSegment()
        {
            return new Rectangle(centrePoint.X - 62, centrePoint.Y - 62, 123, 123);
        }

        /// <summary>
        /// Expects the sprite batch to be already begun; it draws the glow additively, then
        /// restarts the batch with default settings so the sun body is drawn normally on top, and
        /// leaves the batch open for the caller.
        /// </summary>
        public override void Draw(SpriteBatch sb, Point drawPoint)
        {
            sb.End();
            sb.Begin(SpriteSortMode.BackToFront, BlendState.Additive);
            // The glow grows and shrinks by up to 12 pixels, with a period of about 126 frames.
            int modulation = (int)(Math.Sin(frame/20.0f) * 12);

            sb.Draw(WorldSpriteHashtable.GetSprite("sunglow"), new Rectangle(drawPoint.X, drawPoint.Y, 215 + modulation, 203 + modulation), null, Color.White, 0, new Vector2(115, 109), SpriteEffects.None, 0);
            sb.End();
            sb.Begin();
            sb.Draw(WorldSpriteHashtable.GetSprite("sun"), new Rectangle(drawPoint.X, drawPoint.Y, 123, 124), null, Color.White, 0, new Vector2(62, 62), SpriteEffects.None, 0);
        }
    }
}
