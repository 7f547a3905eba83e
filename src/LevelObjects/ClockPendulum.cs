/*
 * A hazard made of a clock face with a pendulum swinging below it. The swing angle is a sine of a
 * frame counter, and Draw and the collision test both use the same angle, so the damaging shape
 * matches the picture. When the base class reports overlap, Update samples points in
 * shipIntersectionRect and damages the ship if any point falls on the face, the rod or the weight.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SpaceTennis.FieldOfView;
using SpaceTennis.Misc;

namespace SpaceTennis.LevelObjects
{
    public class ClockPendulum : SpaceRendererObject
    {
        private int frame;
        private Point clockMidPt;
        private float speedDivisor;
        private float pendTravel;
        private Color clockFaceCol;

        /// <summary>
        /// Defaults: a swing period of about 2π × 32 ≈ 201 updates, an amplitude of ±0.5 radians,
        /// and a white face.
        /// </summary>
        public ClockPendulum(Point clockMidPt)
        {
            this.clockMidPt = clockMidPt;
            speedDivisor = 32f;
            pendTravel = 0.5f;
            clockFaceCol = Color.White;
        }

        public ClockPendulum(Point clockMidPt, float speedDivisor, float pendTravel)
        {
            this.clockMidPt = clockMidPt;
            this.speedDivisor = speedDivisor;
            clockFaceCol = new Color(220, 255, 220);
            this.pendTravel = pendTravel;
        }

        public override void Update(GameTime gameTime, bool isCollidedWithShip)
        {
            frame++;
            if (isCollidedWithShip)
            {
                bool hasHit = false;
                Matrix unrotate = Matrix.CreateRotationZ(-getRotationForFrame());
                // Samples every second row and every third column; each point is taken relative to
                // the clock centre.
                for (int y = 0; y < shipIntersectionRect.Height; y += 2)
                {
                    for (int x = 0; x < shipIntersectionRect.Width; x += 3)
                    {
                        Vector2 relativePt = new Vector2(x + shipIntersectionRect.X - clockMidPt.X, y + shipIntersectionRect.Y - clockMidPt.Y);
                        // The face is treated as a circle of radius 82 around the centre.
                        if (relativePt.Length() < 82f)
                        {
                            damageShip();
                            hasHit = true;
                            break;
                        }

                        Vector2 pendulumVec = relativePt;
                        // Moves the origin to the pivot, 20 pixels below the centre, matching
                        // drawPoint.Y + 20 in Draw. It then undoes the current swing so the rod
                        // and weight can be tested as upright rectangles.
                        pendulumVec.Y -= 20f;
                        pendulumVec = Vector2.Transform(pendulumVec, unrotate);
                        Point pendulumPt = new Point((int)pendulumVec.X, (int)pendulumVec.Y);

                        // Rod and weight boxes in that pivot frame. The rod starts 40 below the
                        // pivot, matching the -40 in the sprite origin.
                        Rectangle rodRect = new Rectangle(-9, 40, 16, 218);
                        if (rodRect.Contains(pendulumPt))
                        {
                            damageShip();
                            hasHit = true;
                            break;
                        }
                        Rectangle weightRect = new Rectangle(-30, 300, 59, 62);
                        if (weightRect.Contains(pendulumPt))
                        {
                            damageShip();
                            hasHit = true;
                            break;
                        }
                    }
                    // The inner break only leaves the row loop; this return ends the scan, so the
                    // ship is damaged at most once per update.
                    if (hasHit)
                        return;
                }
            }
        }

        public override Point getDrawPointInSegment()
        {
            return clockMidPt;
        }

        public override Rectangle getCollisionRectInSegment()
        {
            // A box 350 wide and 420 tall, starting 175 left of the centre and 85 above it.
            return new Rectangle(clockMidPt.X - 175, clockMidPt.Y - 85, 350, 420);
        }

        public override void Draw(SpriteBatch sb, Point drawPoint)
        {
            // Origin (35, -40) puts the pivot 40 pixels above the sprite's top edge. The face is
            // drawn afterwards, so it sits over the top of the rod.
            sb.Draw(WorldSpriteHashtable.GetSprite("clock-pendulum"), new Rectangle(drawPoint.X, drawPoint.Y + 20, 69, 281), null,
                Color.White, getRotationForFrame(), new Vector2(35, -40), SpriteEffects.None, 0f);
            sb.Draw(WorldSpriteHashtable.GetSprite("clock-face"), new Rectangle(drawPoint.X, drawPoint.Y, 162, 163), null,
                clockFaceCol, 0f, new Vector2(81, 81), SpriteEffects.None, 0f);
        }

        private float getRotationForFrame()
        {
            return (float)Math.Sin(frame / speedDivisor) * pendTravel;
        }
    }
}
