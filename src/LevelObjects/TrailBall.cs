/*
 * Hazard blob that circles a fixed centre at a set radius and damages the ship whenever a
 * collision is reported. Update recomputes the blob's offset from the centre, and both the
 * collision rectangle and Draw use that offset.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SpaceTennis.FieldOfView;
using SpaceTennis.MainMenu;
using SpaceTennis.Audio;

namespace SpaceTennis.LevelObjects
{
    public class TrailBall : SpaceRendererObject
    {
        private Point centrePoint;
        private int radius;

        private float angle;
        private float angleDelta;

        private Rectangle blobRect;

        public TrailBall(Point centrePoint, int radius, float startAngle, float angleSpeed, int blobSize)
        {
            this.centrePoint = centrePoint; 
            this.radius = radius;
            this.angle = startAngle;
            this.angleDelta = angleSpeed;
            this.blobRect = new Rectangle(0,0,blobSize,blobSize);
        }

        public override void Update(GameTime gameTime, bool isCollidedWithShip)
        {
            if (isCollidedWithShip)
            {
                damageShip();
            }

            angle += angleDelta;
            Vector2 pt = new Vector2(radius, 0);
            // Rotating (radius, 0) by the angle gives the offset; for example, radius 100 at angle
            // π/2 gives about (0, 100), and the int casts drop the fractions.
            pt = Vector2.Transform(pt, Matrix.CreateRotationZ(angle));
            blobRect.X = (int)pt.X;
            blobRect.Y = (int)pt.Y;
        }

        public override Point getDrawPointInSegment()
        {
            return this.centrePoint;
        }

        public override Rectangle getCollisionRectInSegment()
        {
            // Centres the blob square on the orbit point, so the hit box lines up with the
            // sprite's pivot.
            return new Rectangle(blobRect.X+centrePoint.X-blobRect.Width/2, blobRect.Y+centrePoint.Y-blobRect.Height/2, blobRect.Width, blobRect.Height);
        }

        public override void Draw(SpriteBatch sb, Point drawPoint)
        {
            Rectangle drawRect = blobRect;
            drawRect.X += drawPoint.X;
            drawRect.Y += drawPoint.Y;

            float spriteAngle = angle;
            if (angleDelta < 0f)
            {
                // For a negative speed the sprite is turned about half a turn, so it faces the
                // other way when the orbit runs in reverse.
                spriteAngle += 3.14f;
            }

            sb.Draw(WorldSpriteHashtable.GetSprite("trailball"), drawRect, null,Color.White, spriteAngle, new Vector2(70,70), SpriteEffects.None, 0f);
        }
    }
}
