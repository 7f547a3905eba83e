/*
 * A frog tongue that accelerates along X and is turned back whenever it moves right past a fixed
 * limit, damaging the ship on any update in which the two overlap.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SpaceTennis.FieldOfView;
using System.Xml.Serialization;
using SpaceTennis.Misc;

namespace SpaceTennis.LevelObjects
{
    public class AlienFrogTongue : SpaceRendererObject
    {
        Point topLeftPt;
        PreciseMotionHandler motionHandler;
        float velocity;

        public AlienFrogTongue(Point topLeftPt, float velocityOverride)
        {
            // The tongue is stored 25 pixels below the given point, and all later positions keep
            // that offset.
            this.topLeftPt = new Point(topLeftPt.X, topLeftPt.Y + 25);
            this.motionHandler = new PreciseMotionHandler();
            velocity = velocityOverride;
        }

        public override void Update(GameTime gameTime, bool isCollidedWithShip)
        {
            // Velocity gains 0.25 each update. Once it is positive while X is right of -100, its
            // sign flips: for example, after moving with 2.0 at X = -90 it becomes -2.0, then
            // climbs back by 0.25 per update.
            velocity += 0.25f;
            topLeftPt.X += motionHandler.addDisplacement(velocity);
            if (velocity > 0f && topLeftPt.X > -100)
                velocity *= -1f;

            if (isCollidedWithShip)
                damageShip();
        }

        public override Point getDrawPointInSegment() { return topLeftPt; }
        public override Rectangle getCollisionRectInSegment()
        {
            // The hitbox is 2 pixels lower and 4 shorter than the 27-high sprite, with the same
            // 604 width.
            return new Rectangle(topLeftPt.X, topLeftPt.Y + 2, 604, 23);
        }

        public override void Draw(SpriteBatch sb, Point drawPoint)
        {
            sb.Draw(WorldSpriteHashtable.GetSprite("alienfrog-tongue"),
                new Rectangle(drawPoint.X, drawPoint.Y, 604, 27),
                Color.White);
        }
    }
}
