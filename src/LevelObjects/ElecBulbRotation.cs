/*
 * Moves an electric bulb speed radians per update around a circle of the given radius. At angle 0
 * the offset is (0, −radius); at π/2 it is (radius, 0). The move happens before base.Update runs.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SpaceTennis.FieldOfView;
using SpaceTennis.Misc;
using SpaceTennis.Audio;


namespace SpaceTennis.LevelObjects
{
    public class ElecBulbRotation : ElecBulb
    {
        Vector2 movementCenter;
        int frame;
        int radius;
        float speed;

        public ElecBulbRotation(Vector2 center, int radius, float speed, int initialFrame)
            : base(center)
        {
            this.movementCenter = center;
            this.radius = radius;
            frame = initialFrame;
            this.speed = speed;
        }

        public override void Update(GameTime gameTime, bool isCollidedWithShip)
        {
            frame++;
            Vector2 dirVector = Vector2.Transform(new Vector2(0, -radius), Matrix.CreateRotationZ(speed * frame));
            centerPt = movementCenter + dirVector;
            base.Update(gameTime, isCollidedWithShip);
        }
    }
}
