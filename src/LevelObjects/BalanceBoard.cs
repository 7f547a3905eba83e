/*
 * Runs a see-saw hazard that swings about a fixed hinge point and damages the ship when it touches
 * either the hinge or the tilted plank. A frame counter drives the sinusoidal tilt, and the same
 * angle is used by Draw and by the collision test, so the plank hurts the ship where it is drawn.
 */
using System;
using System.Linq;
using SpaceTennis.FieldOfView;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SpaceTennis.LevelObjects
{
    public class BalanceBoard : SpaceRendererObject
    {
        private Point hingePt;
        private int frame;

        /// <summary>
        /// The starting frame sets the phase of the swing, so boards built with different values
        /// tilt out of step.
        /// </summary>
        public BalanceBoard(Point hingePt, int frame)
        {
            this.hingePt = hingePt;
            this.frame = frame;
        }

        public override void Update(GameTime gameTime, bool isCollidedWithShip)
        {
            frame++;

            if (isCollidedWithShip)
            {
                // The hinge box is checked first, and a touch there returns at once without
                // running the rotated plank test.
                if(shipIntersectionRect.Intersects(new Rectangle(hingePt.X - 30, hingePt.Y - 9, 60, 30))) // Hinge earns at least SOME respect from the ship
                {
                    damageShip();
                    return;
                }

                // Each sampled ship point is moved into hinge-relative coordinates and rotated by
                // the opposite angle, undoing the tilt so it can be tested against the unrotated
                // plank rectangle, whose offsets match the 220 width and (111, 30) origin used in
                // Draw. Sampling every 3 pixels across and 2 down keeps the cost low: a 30 by 20
                // ship gives 10 × 10 = 100 points.
                bool hitDetected = false;
                Matrix rotationMatrix = Matrix.CreateRotationZ(-getRotationForFrame());
                Rectangle rotatedDetectionRect = new Rectangle(-111, -30, 220, 25);
                for (int y = 0; y < shipIntersectionRect.Height; y += 2)
                {
                    for (int x = 0; x < shipIntersectionRect.Width; x += 3)
                    {
                        Vector2 originalVec = new Vector2((x + shipIntersectionRect.X) - hingePt.X, (y + shipIntersectionRect.Y) - hingePt.Y);
                        originalVec = Vector2.Transform(originalVec, rotationMatrix);
                        Point pt = new Point((int)originalVec.X, (int)originalVec.Y);

                        if(rotatedDetectionRect.Contains(pt))
                        {
                            damageShip();
                            hitDetected = true;
                            // Stops at the first hit so damage is applied once per update.
                            break;
                        }
                    }
                    if (hitDetected)
                        break;
                }
            }
        }

        public override Point getDrawPointInSegment()
        {
            return hingePt;
        }

        public override Rectangle getCollisionRectInSegment()
        {
            return new Rectangle(hingePt.X - 110, hingePt.Y - 100, 220, 194);
        }

        public override void Draw(SpriteBatch sb, Point drawPoint)
        {
            sb.Draw(WorldSpriteHashtable.GetSprite("balanceboard"), new Rectangle(drawPoint.X, drawPoint.Y, 220, 51), null, Color.White, getRotationForFrame(), new Vector2(111, 30), SpriteEffects.None, 0);
            sb.Draw(WorldSpriteHashtable.GetSprite("balanceboardnail"), new Rectangle(drawPoint.X, drawPoint.Y, 16, 15), null, Color.White, 0, new Vector2(8, 8), SpriteEffects.None, 0);
        }

        private float getRotationForFrame()
        {
            // The swing repeats every 2π × 35 ≈ 220 frames; at frame 55 the sine is about 1,
            // giving the full tilt.
            return (float)Math.Sin(frame / 35.0f) * 0.6853981634f; // Max rotation is 39.27 degrees, or 0.68539816 rad
        }
    }
}
