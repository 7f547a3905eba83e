/*
 * A sword that patrols a square: it slides 5 px per frame in one direction, makes a quarter turn
 * in place, then slides along the next side. offsetOrRotation holds the distance travelled in
 * TRAVEL and the angle turned in ROTATE, and is reset at each switch.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace SpaceTennis.LevelObjects
{
    public class NeonSwordBorderSweep: NeonSwordBase
    {
        private enum State { TRAVEL, ROTATE };
        private const float rotSpeed = 0.09f;
        private const float travelSpeed = 5f;

        private State currentState;
        private float offsetOrRotation;
        private int travelDirection;

        public NeonSwordBorderSweep(Point centrePt, int travelDirection)
        {
            handlePt = new Vector2(centrePt.X, centrePt.Y);
            // Directions 0 to 3 move up, right, down and left; the starting rotation is that many
            // quarter turns.
            rotation = MathHelper.PiOver2 * travelDirection;
            offsetOrRotation = 0f;
            currentState = State.TRAVEL;
            this.travelDirection = travelDirection;
        }

        public override void Update(GameTime gameTime, bool isCollidedWithShip)
        {
            switch (currentState)
            {
                case State.ROTATE:
                    rotation += rotSpeed;
                    offsetOrRotation += rotSpeed;
                    // 0.09 rad steps pass π/2 after 18 frames at 1.62 rad; subtracting the 0.049
                    // overshoot leaves exactly a quarter turn.
                    if (offsetOrRotation > MathHelper.PiOver2)
                    {
                        rotation -= MathHelper.Distance(offsetOrRotation, MathHelper.PiOver2);
                        offsetOrRotation = 0f;
                        currentState = State.TRAVEL;
                        travelDirection = (travelDirection + 1) % 4;
                    }
                    break;
                case State.TRAVEL:
                    offsetOrRotation += travelSpeed;
                    switch (travelDirection)
                    {
                        case 0:
                            handlePt.Y -= travelSpeed;
                            break;
                        case 1:
                            handlePt.X += travelSpeed;
                            break;
                        case 2:
                            handlePt.Y += travelSpeed;
                            break;
                        case 3:
                            handlePt.X -= travelSpeed;
                            break;
                    }
                    // Passing 430 takes 87 frames, so each side is 435 px long.
                    if (offsetOrRotation > 430f) // enough to hide both a 400-width screen, ok? ok!
                    {
                        offsetOrRotation = 0f;
                        currentState = State.ROTATE;
                    }
                    break;
            }
            base.Update(gameTime, isCollidedWithShip);
        }
    }
}
