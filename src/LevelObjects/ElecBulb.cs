/*
 * A fixed round hazard of radius 19, centred on centerPt, that damages the ship on contact. The
 * 38x38 square from getCollisionRectInSegment only flags a possible hit. Update then checks a
 * circle against shipIntersectionRect, so touching only the square's corners does no damage.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SpaceTennis.FieldOfView;
using SpaceTennis.Misc;

namespace SpaceTennis.LevelObjects
{
    public class ElecBulb : SpaceRendererObject
    {
        public Vector2 centerPt;

        public ElecBulb(Vector2 centerPt)
        {
            this.centerPt = centerPt;
        }

        public override void Update(GameTime gameTime, bool isCollidedWithShip)
        {
            if (isCollidedWithShip && StaticUtilities.circleIntersectsWithRect(getDrawPointInSegment(), 19, shipIntersectionRect))
            {
                damageShip();
            }
        }

        public override Point getDrawPointInSegment()
        {
            return new Point((int)centerPt.X, (int)centerPt.Y);
        }

        public override Rectangle getCollisionRectInSegment()
        {
            Point drawPt = getDrawPointInSegment();
            return new Rectangle(drawPt.X - 19, drawPt.Y - 19, 38, 38);
        }

        public override void Draw(SpriteBatch sb, Point drawPoint)
        {
            // The origin (19,19) is half of the 38 px size, so drawPoint is the orb's centre,
            // matching the collision square.
            sb.Draw(WorldSpriteHashtable.GetSprite("elec-orb"), new Rectangle(drawPoint.X,drawPoint.Y,38,38), null, Color.White, 
                0f, new Vector2(19,19), SpriteEffects.None, 0.0f);
        }
    }
}
