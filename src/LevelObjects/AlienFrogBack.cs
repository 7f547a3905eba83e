/*
 * Two fixed pieces of a frog obstacle that share one 101×76 footprint at a set position in the
 * segment. AlienFrogBack only draws its sprite, while AlienFrogFront also draws a claw overlay and
 * damages the ship whenever the segment reports a collision. Both return the same point for
 * drawing and collision, so the sprite and hitbox line up.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SpaceTennis.FieldOfView;
using System.Xml.Serialization;

namespace SpaceTennis.LevelObjects
{
    // not damaging, for foreground item...
    public class AlienFrogBack : SpaceRendererObject
    {
        Point topLeftPt;
        public AlienFrogBack(Point topLeftPt)
        {
            this.topLeftPt = topLeftPt;
        }

        // SpaceRendererObject
        public override void Update(GameTime gameTime, bool isCollidedWithShip)
        {
            // not damaging
        }

        public override Point getDrawPointInSegment() { return topLeftPt; }
        /// <summary>
        /// The collision box matches the drawn 101×76 sprite exactly, even though this piece never
        /// damages the ship.
        /// </summary>
        public override Rectangle getCollisionRectInSegment() { return new Rectangle(topLeftPt.X, topLeftPt.Y, 101, 76); }

        public override void Draw(SpriteBatch sb, Point drawPoint)
        {
            sb.Draw(WorldSpriteHashtable.GetSprite("alienfrog-back"),
                new Rectangle(drawPoint.X, drawPoint.Y, 101, 76),
                Color.White);
        }
    }

    // damaging
    public class AlienFrogFront : SpaceRendererObject
    {
        Point topLeftPt;
        
        public AlienFrogFront(Point topLeftPt)
        {
            this.topLeftPt = topLeftPt;
        }

        public override void Update(GameTime gameTime, bool isCollidedWithShip)
        {
            // damageShip is called on every update in which the ship overlaps, not once per
            // contact.
            if (isCollidedWithShip)
                damageShip();
        }

        public override Point getDrawPointInSegment() { return topLeftPt; }
        public override Rectangle getCollisionRectInSegment() { return new Rectangle(topLeftPt.X, topLeftPt.Y, 101, 76); }

        public override void Draw(SpriteBatch sb, Point drawPoint)
        {
            sb.Draw(WorldSpriteHashtable.GetSprite("alienfrog-front"),
                new Rectangle(drawPoint.X, drawPoint.Y, 101, 76),
                Color.White);
            // The claw is drawn after the body so it sits on top; its bottom edge (65 + 28 = 93)
            // reaches past the 76-pixel hitbox.
            sb.Draw(WorldSpriteHashtable.GetSprite("alienfrog-claw"),
                new Rectangle(drawPoint.X, drawPoint.Y + 65, 37, 28),
                Color.White);
        }
    }
}
