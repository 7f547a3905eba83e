/*
 * Spins two Firehorn objects around a fixed centre at (260,300) in segment space. Each update it
 * advances the angle by 0.015 radians and places the horns at opposite ends of a 57-unit radius,
 * each aimed away from the centre. This object only sets their hornPt and hornRotation; it does
 * not update or draw them. The central pillbox damages the ship only when the ship's rectangle
 * meets a circle of radius 57.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SpaceTennis.LevelObjects
{
    public class FireHornRotating : FieldOfView.SpaceRendererObject
    {
        Point centrePt;

        float rotation;

        bool isFire;

        Firehorn horn1;
        Firehorn horn2;

        public FireHornRotating(Firehorn horn1, Firehorn horn2, bool isFire)
        {
            // The starting angle is -1 radian.
            rotation = -1;
            this.horn1 = horn1;
            this.horn2 = horn2;
            this.centrePt = new Point(260, 300);
            this.isFire = isFire;
        }

        public override void Update(GameTime gameTime, bool isCollidedWithShip)
        {
         
            if (isCollidedWithShip)
            {

                // The collision box is a square, so this circle test narrows damage to the round
                // body.
                if(Misc.StaticUtilities.circleIntersectsWithRect(centrePt, 57, shipIntersectionRect))
                {
                    damageShip();
                }
            }
            rotation += 0.015f;
            Vector2 polarPt = new Vector2(0, 57);
            // Rotates the offset (0,57), which lies straight below the centre, by the current
            // angle.
            polarPt = Vector2.Transform(polarPt, Matrix.CreateRotationZ(rotation));
            horn1.hornPt = new Point(centrePt.X + (int)polarPt.X, centrePt.Y + (int)polarPt.Y);
            // Adding PI aims horn1 outward. At rotation 0, horn1 sits 57 below the centre, and
            // hornRotation PI gives a firing direction of (0,1), away from the centre.
            horn1.hornRotation = rotation + (float)Math.PI;

            // Rotating the already rotated offset by PI gives the point opposite horn1.
            polarPt = Vector2.Transform(polarPt, Matrix.CreateRotationZ((float)Math.PI));

            horn2.hornPt = new Point(centrePt.X + (int)polarPt.X, centrePt.Y + (int)polarPt.Y);
            // horn2 lies on the other side, so the unshifted angle already aims it outward; at
            // rotation 0 it fires along (0,-1).
            horn2.hornRotation = rotation;
        }

        public override Point getDrawPointInSegment()
        {
            return centrePt;
        }

        public override Rectangle getCollisionRectInSegment()
        {
            // A 115x115 square centred on centrePt.
            return new Rectangle(centrePt.X - 57, centrePt.Y - 57, 115, 115);
        }

        public override void Draw(SpriteBatch sb, Point drawPoint)
        {
            Texture2D tex = null;
            if (isFire)
            {
                tex = WorldSpriteHashtable.GetSprite("firepillbox1");
            } else
            {
                tex = WorldSpriteHashtable.GetSprite("firepillbox2");
            }
            // The origin (57,57) centres the sprite on the draw point, which is centrePt.
            sb.Draw(tex, new Rectangle(drawPoint.X, drawPoint.Y, 115, 115), null, Color.White, 0, new Vector2(57, 57), SpriteEffects.None, 0);
        }
    }
}
