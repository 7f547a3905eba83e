/*
 * A broccoli hazard at a fixed centrePoint that spins by rotationSpeed radians each update. It
 * damages the ship whenever a collision with the ship is reported.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SpaceTennis.LevelObjects
{
    public class RotatingBroccoli : FieldOfView.SpaceRendererObject
    {

        Point centrePoint;

        float rotation;

        float rotationSpeed;

        public RotatingBroccoli(Point centrePoint, float rotation, float rotationSpeed)
        {
            this.centrePoint = centrePoint;
            this.rotation = rotation;
            this.rotationSpeed = rotationSpeed;
        }

        public override void Update(GameTime gameTime, bool isCollidedWithShip)
        {
            if (isCollidedWithShip)
            {
                damageShip();
            }
            // Grows without wrapping.
            rotation += rotationSpeed;
        }

        public override Point getDrawPointInSegment()
        {
            return centrePoint;
        }

        public override Rectangle getCollisionRectInSegment()
        {
            // A 208x208 square centred on centrePoint, 10 shorter than the drawn sprite.
            return new Rectangle(centrePoint.X - 104, centrePoint.Y - 104, 208, 208);
        }

        public override void Draw(SpriteBatch sb, Point drawPoint)
        {
            // The origin (104,109) centres the 208x218 sprite on the draw point.
            sb.Draw(WorldSpriteHashtable.GetSprite("broccoli"), new Rectangle(drawPoint.X, drawPoint.Y, 208, 218), null, Color.White, rotation, new Vector2(104, 109), SpriteEffects.None, 0);
        }

    } //RotatingBroccoli
}
