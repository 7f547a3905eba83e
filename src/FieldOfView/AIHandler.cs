using System;
using System.Linq;

using Microsoft.Xna.Framework;

using SpaceTennis.Misc;

namespace SpaceTennis.FieldOfView
{
    /// <summary>
    /// Drives the opponent ship: waits for the galratec to enter its area, chases it, then carries
    /// it to a random point and fires after a random time.
    /// </summary>
    public class AIHandler
    {
        enum State
        {
            WAITING_FOR_GALRATEC,
            GOING_TO_GALRATEC,
            LOOKING_TO_SHOOT_GALRATEC
        }

        private SpaceRenderer linkedRenderer;

        /// <summary>
        /// Unit-ish steering vector read by the ship each frame; zero means stand still.
        /// </summary>
        public Vector2 differenceThisFrame; //The difference between where we want and where we currently are.

        private State currentState;
        private Point destinationPoint;

        private int shootTimerThreshhold;

        private bool goingToCentralPoint;

        public AIHandler(SpaceRenderer renderer)
        {
            linkedRenderer = renderer;

            currentState = State.WAITING_FOR_GALRATEC;
            differenceThisFrame = Vector2.Zero;
            goingToCentralPoint = false;
        }

        //Error checkers avoid locking states, so that crashes don't happen.
        public void Update()
        {
            switch (currentState)
            {
                case State.WAITING_FOR_GALRATEC:
                    if (GalratecFlask.AIGetGalratecOnField())
                    {
                        if (linkedRenderer.getShipAcceptsGalratec())
                        {
                            Rectangle imaginaryShipRect = linkedRenderer.getRenderRect();

                            // Only chase when the galratec is inside the opponent's own render
                            // area, so it does not cross into the player's side.
                            if (imaginaryShipRect.Contains(GalratecFlask.AIGetGalratecPoint()))
                            {
                                currentState = State.GOING_TO_GALRATEC;
                                return;
                            }
                        }
                    }
                    
                    // The ship can already hold the galratec here, so switch straight to shooting
                    // rather than stay stuck waiting.
                    if (linkedRenderer.getShipHasGalratec())
                    {
                        differenceThisFrame = Vector2.Zero;
                        generateRandomShootPoint();
                        currentState = State.LOOKING_TO_SHOOT_GALRATEC;
                        return;
                    }

                    if (goingToCentralPoint)
                    {
                        Point shipCenter = linkedRenderer.getShipCollisionRect(false).Center;
                        differenceThisFrame = new Vector2(destinationPoint.X - shipCenter.X, destinationPoint.Y - shipCenter.Y);
                        // Within 9 pixels counts as arrived; stopping here avoids jitter from
                        // normalising a tiny vector.
                        if (differenceThisFrame.Length() < 9)
                        {
                            differenceThisFrame = Vector2.Zero;
                            return;
                        }
                        differenceThisFrame.Normalize();
                        differenceThisFrame *= 0.6f;
                        differenceThisFrame.Y *= -1; //Ensure the yes-or-no always goes to the right place.
                    }
                    break;

                case State.GOING_TO_GALRATEC:
                    // Galratec left the field before it was caught, so fall through to the shoot
                    // state, which returns to waiting when no galratec is held.
                    if (!GalratecFlask.AIGetGalratecOnField())
                    {
                        //Missed the galratec.
                        differenceThisFrame = Vector2.Zero;
                        generateRandomShootPoint();
                        currentState = State.LOOKING_TO_SHOOT_GALRATEC;
                        return;
                    }

                    Point shipCenterPoint = linkedRenderer.getShipCollisionRect(true).Center;
                    Point galratecPoint = GalratecFlask.AIGetGalratecPoint();

                    differenceThisFrame = new Vector2(galratecPoint.X - shipCenterPoint.X, galratecPoint.Y - shipCenterPoint.Y);
                    // If the centres coincide the zero vector is kept, since Normalize would yield
                    // non-finite values.
                    if (differenceThisFrame != Vector2.Zero)
                        differenceThisFrame.Normalize();
                    // Chasing speed 0.8 is faster than the 0.6 wandering speed.
                    differenceThisFrame *= 0.8f;
                    differenceThisFrame.Y *= -1; //Ensure the yes-or-no always goes to the right place.
                    break;

                case State.LOOKING_TO_SHOOT_GALRATEC:
                    // The timer must drop to the random threshold before firing, so each shot
                    // leaves after a different delay.
                    if (linkedRenderer.getShipHasGalratec() && linkedRenderer.getGalratecTimer() <= shootTimerThreshhold)
                    {
                        linkedRenderer.shootGalratec();
                        generateRandomCentralPoint();
                        currentState = State.WAITING_FOR_GALRATEC;
                        return;
                    }

                    // Galratec lost while carrying it, so go back to waiting.
                    if (!linkedRenderer.getShipHasGalratec())
                    {
                        generateRandomCentralPoint();
                        currentState = State.WAITING_FOR_GALRATEC;
                        return;
                    }

                    Point shipCenter2 = linkedRenderer.getShipCollisionRect(false).Center;
                    differenceThisFrame = new Vector2(destinationPoint.X - shipCenter2.X, destinationPoint.Y - shipCenter2.Y);
                    if (differenceThisFrame.Length() < 9)
                    {
                        differenceThisFrame = Vector2.Zero;
                        return;
                    }
                    differenceThisFrame.Normalize();
                    differenceThisFrame *= 0.6f;
                    differenceThisFrame.Y *= -1; //Ensure the yes-or-no always goes to the right place.

                    break;
            }
        }

        private void generateRandomShootPoint()
        {
            // Keeps a 90 pixel margin from each edge; the render area must be wider and taller
            // than 180 or Next throws.
            destinationPoint = new Point(StaticUtilities.getRNG().Next(90, linkedRenderer.getRenderRect().Width - 90),
                                         StaticUtilities.getRNG().Next(90, linkedRenderer.getRenderRect().Height - 90));
            // Fires when the galratec timer is somewhere between 20 and 299.
            shootTimerThreshhold = StaticUtilities.getRNG().Next(20, 300);
        }

        private void generateRandomCentralPoint()
        {
            goingToCentralPoint = true;
            // Resting point sits within 20 pixels of the vertical middle and 130 pixels from the
            // sides; width must exceed 260.
            destinationPoint = new Point(StaticUtilities.getRNG().Next(130, linkedRenderer.getRenderRect().Width - 130),
                                         StaticUtilities.getRNG().Next((linkedRenderer.getRenderRect().Height/2) - 20, (linkedRenderer.getRenderRect().Height/2) + 20));
        }
    }
}
