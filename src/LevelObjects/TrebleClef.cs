/*
 * A moving hazard sprite that drifts sideways while tilting and squashing. Each update adds the
 * motion handler's displacement to X, and Draw shears and shortens the texture about its bottom
 * centre using sines of the frame count. Any reported overlap damages the ship.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SpaceTennis.FieldOfView;
using Microsoft.Xna.Framework.Content;
using SpaceTennis.Misc;

namespace SpaceTennis.LevelObjects
{
    public class TrebleClef : SpaceRendererObject
    {
        private Point topLeftPt;
        private int frame;

        private float Xspeed;
        private PreciseMotionHandler Xmotion;

        private Texture2D noteTexture;

        public TrebleClef(Point topLeftPt, string texture, float Xspeed)
        {
            this.topLeftPt = topLeftPt;
            noteTexture = WorldSpriteHashtable.GetSprite(texture);
            frame = 0;

            this.Xspeed = Xspeed;
            Xmotion = new PreciseMotionHandler();
        }

        public override void Update(GameTime gameTime, bool isCollidedWithShip)
        {
            frame++;
            topLeftPt.X += Xmotion.addDisplacement(Xspeed);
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
            // The hit box is the full texture inset 2 pixels on each side and 8 at the top; it
            // ignores the animated squash.
            return new Rectangle(topLeftPt.X + 2, topLeftPt.Y + 8, noteTexture.Width-4, noteTexture.Height-8);
        }

        public override void Draw(SpriteBatch sb, Point drawPoint)
        {
            float tanAngle = (float)Math.Tan(getAngleForFrame(frame));
            // Shear matrix: each point's x gains y × tan(angle), which tilts the sprite.
            Matrix spriteMatrix = new Matrix(
                1, 0, 0, 0,
                tanAngle, 1, 0f, 0,
                0, 0, 1, 0,
                0, 0, 0, 1
            );
            
            Vector2 centrePt = new Vector2(noteTexture.Width / 2, noteTexture.Height);
            // Moves the draw point to the bottom centre, which is also the sprite origin, so the
            // tilt and squash pivot on the base.
            drawPoint.X += (int)centrePt.X;
            drawPoint.Y += (int)centrePt.Y;
            // Ends the caller's batch to apply the matrix, then starts a default batch afterwards,
            // so the caller's batch settings are not kept.
            sb.End();
            sb.Begin(SpriteSortMode.BackToFront, BlendState.AlphaBlend, null, null, null, null, spriteMatrix);

            // X is shifted back by y × tan, so after the shear the base lands on drawPoint again.
            sb.Draw(noteTexture, new Rectangle((int)(drawPoint.X - (drawPoint.Y * tanAngle)), drawPoint.Y,
                noteTexture.Width, noteTexture.Height - getHeightForFrame(frame)),
                null, Color.White, 0, centrePt, SpriteEffects.None, 0.0f);

            sb.End();
            sb.Begin();
        }

        private float getAngleForFrame(int frame)
        {
            // Tilt of ±0.2 radians, with a period of about 2π × 12 ≈ 75 updates.
            return (float)Math.Sin(frame / ((float)12)) * 0.2f;
        }
        private int getHeightForFrame(int frame)
        {
            // Pixels removed from the height, between 10 and 40, with half the tilt period. At
            // frame 0 it is (int)(sin 1.5 × 15 + 25) = 39.
            return (int)(Math.Sin(frame / ((float)6)+1.5f) * 15 + 25);
        }
    }
}
