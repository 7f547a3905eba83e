/*
 * A face block rolls sideways a quarter turn at a time, bobbing up and then down during each roll.
 * After each roll it rests for 41 updates. A quarter turn is detected when the rotation angle
 * crosses a multiple of pi/2. The angle is then snapped just past that boundary, so the resting
 * face is square and the next roll starts cleanly. Contact with the ship damages it whether the
 * block is rolling or resting.
 */
using System;
using SpaceTennis.FieldOfView;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SpaceTennis.LevelObjects
{
    public class FaceBlock : SpaceRendererObject
    {
        /// <summary>
        /// Kept as a Vector2 so the fractional speeds add up; positions are truncated when they are
        /// handed out as Points.
        /// </summary>
        private Vector2 centrePoint;

        private float rotation;
        private bool isRotating;
        private int frame;

        private float rotationSpeed;
        private float Xspeed;

        /// <summary>
        /// Each value is a number of quarter turns for the starting angle, so WORRIED and BORED (4
        /// and 5) face the same way as HAPPY and SAD.
        /// </summary>
        public enum EmotionType { HAPPY, SAD, ANGRY, SURPRISED, WORRIED, BORED }

        public FaceBlock(Point centrePoint, EmotionType startingFace, bool goingLeft) {
            this.centrePoint = new Vector2(centrePoint.X, centrePoint.Y);
            // The 0.001 nudge keeps the angle just past a quarter-turn boundary in the rolling
            // direction, so the modulo in Update starts away from the wrap.
            this.rotation = (float)Math.PI / 2 * (int)startingFace + 0.001f;
            this.isRotating = true;
            this.frame = 0;
            this.rotationSpeed = 0.09f;
            this.Xspeed = 3.7f;
            if (goingLeft) {
                rotationSpeed *= -1;
                Xspeed *= -1;
                // Moving 0.002 back leaves the angle 0.001 below the boundary, which is just past
                // it for a leftward roll.
                rotation -= 0.002f;
            }
        }

        public override void Update(Microsoft.Xna.Framework.GameTime gameTime, bool isCollidedWithShip) {
            if (isRotating) {
                // At 3.7 px per step over about 17 steps per quarter turn, each roll travels about
                // 64 px.
                centrePoint.X += Xspeed;
                // A quarter turn is detected when the angle modulo pi/2 (kept in 0..pi/2) wraps,
                // so the remainder after the step is smaller than before it, or larger when
                // rolling left.
                float quarter = (float)(Math.PI / 2);
                // C# % keeps the sign of a negative angle, so adding quarter and taking % again
                // keeps the remainder in 0..pi/2.
                float initialRotation = (rotation % quarter + quarter) % quarter;
                rotation += rotationSpeed;
                float finalRotation = (rotation % quarter + quarter) % quarter;
                if ((initialRotation > finalRotation) == (rotationSpeed > 0)) {
                    // Rolling right, the remainder is set back to 0.001. Rolling left, it is set
                    // to quarter minus 0.001. Either way, overshoot errors never build up over
                    // many rolls.
                    rotation -= rotationSpeed > 0 ? finalRotation - 0.001f : finalRotation - quarter + 0.001f;
                    isRotating = false;
                    frame = 0;
                }
                else {
                    // With speed 0.09, yChange is about 1.6 px per step. The block rises during
                    // the first half of each quarter turn and falls during the second half, a peak
                    // of about 14 px.
                    float yChange = 14 * (rotationSpeed / (float)(Math.PI / 4));
                    if (finalRotation < (float)Math.PI / 4) {
                        yChange *= -1;
                    }
                    centrePoint.Y += yChange;
                }
            }
            else {
                frame++;
                // frame > 40 means the block rests for 41 updates before it rolls again.
                if (frame > 40) {
                    isRotating = true;
                }
            }
            if (isCollidedWithShip) {
                damageShip();
            }
        }

        public override Point getDrawPointInSegment() {
            return new Point((int)centrePoint.X, (int)centrePoint.Y);
        }

        public override Rectangle getCollisionRectInSegment() {
            return new Rectangle((int)centrePoint.X - 34, (int)centrePoint.Y - 34, 68, 68);
        }

        public override void Draw(SpriteBatch sb, Point drawPoint) {
            sb.Draw(WorldSpriteHashtable.GetSprite("faceblock"),
                new Rectangle(drawPoint.X, drawPoint.Y, 70, 70), null, Color.White, rotation,
                new Vector2(35, 35), SpriteEffects.None, 0);
        }
    }
}
