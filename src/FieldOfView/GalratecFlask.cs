/*
 * Simulates and draws the single flask that ships throw across the field, all held in static
 * state. A reset sets the start point, a horizontal speed and a parabola. Each Update then checks
 * both ships for a catch, bends the path, moves the flask, tests whether it left a side, and drops
 * a trail particle. Trail fading and the launch glow advance on every Update even with no flask in
 * play, so they finish after a catch or miss. Draw expects an open SpriteBatch and leaves one
 * open.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SpaceTennis.FieldOfView
{
    public static class GalratecFlask
    {
        /// <summary>
        /// Ends of the horizontal speed range in pixels per frame; both launch formulas scale
        /// linearly between them.
        /// </summary>
        private const float flaskMinSpeed = 1.8f;
        private const float flaskMaxSpeed = 3.3f;
        /// <summary>
        /// Flask center in screen pixels; the drawing origins and the collision box are placed
        /// around it.
        /// </summary>
        private static int X, Y;
        /// <summary>
        /// Horizontal speed set at launch; shield slowing in Update works on a local copy, so this
        /// value stays fixed during a flight.
        /// </summary>
        private static float XDelta;
        /// <summary>
        /// Frames since launch; the vertical speed grows linearly with it.
        /// </summary>
        private static int parabolaFrame;
        /// <summary>
        /// Steepness q of the curve: vertical speed is 2*frame/q², so a smaller value bends faster.
        /// </summary>
        private static float parabolaQuotient;
        /// <summary>
        /// When set, the vertical speed is negated and the flask curves upward on screen.
        /// </summary>
        private static bool parabolaInversed;
        private static bool galratecIsOnField = false;
        /// <summary>
        /// Each returns the int offset added to X or Y per frame; both are reset at every launch.
        /// </summary>
        private static SpaceTennis.Misc.PreciseMotionHandler xOffsetHandler = new Misc.PreciseMotionHandler();
        private static SpaceTennis.Misc.PreciseMotionHandler yOffsetHandler = new Misc.PreciseMotionHandler();
        private static float galratecRotation = 0;
        /// <summary>
        /// 0 means no glow; otherwise it counts frames since launch.
        /// </summary>
        private static int launchGlowFrame = 0;
        private static Point launchGlowPoint;

        private struct TrailParticle
        {
            public int X, Y;
            public float width, alpha, rotation;
        }
        /// <summary>
        /// Ring buffer of trail particles; galratecIndexToReuse is the next slot to overwrite.
        /// </summary>
        private static TrailParticle[] trailParticleArray = new TrailParticle[70];
        private static int galratecIndexToReuse = 0;

        /// <summary>
        /// Launches from the throwing ship, shifted right 70 for a left ship or left 20 for a right
        /// ship. Speed example for a left ship: playerRect.X 0 gives 3.3, and 530 gives 3.3 - 1.5 =
        /// 1.8; for a right ship the same inputs give -1.8 and -3.3.
        /// </summary>
        public static void resetGalratec(SpaceRenderer spaceRenderer)
        {
            Rectangle playerRect = spaceRenderer.getShipCollisionRect(false);
            Rectangle shipRect = spaceRenderer.getShipCollisionRect(true);
            X = shipRect.X;
            Y = shipRect.Y + 10;
            if (spaceRenderer.shipOnLeftScreen())
            {
                X += 70;
                XDelta = -0.00283018867f * playerRect.X + flaskMaxSpeed;
            }
            else
            {
                X -= 20;
                XDelta = -(0.00283018867f * playerRect.X + flaskMinSpeed);
            }
            resetParabola(playerRect.Y);
            // The throwing ship cannot catch its own flask until setGalratecOffField gives
            // acceptance back to both ships.
            spaceRenderer.setShipAcceptsGalratec(false);
            galratecIsOnField = true;
            resetLaunchGlow(new Point(X, Y)); 
        }
        /// <summary>
        /// Launches from a given point without touching ship acceptance or the launch glow. The
        /// half picks the direction: startX 100 gives 3.3 - 0.00283*200 ≈ 2.73, startX 700 gives
        /// -1.8 and 1230 about -3.3.
        /// </summary>
        public static void resetGalratec(int startX, int startY)
        {
            X = startX;
            Y = startY;
            if (startX < 600) XDelta = -0.00283018867f * (startX + 100) + flaskMaxSpeed;
            else XDelta = -(0.00283018867f * (startX - 700) + flaskMinSpeed);
            resetParabola(startY);
            galratecIsOnField = true;
        }
        /// <summary>
        /// Below Y 290 the curve bends downward with q from 16 (Y 0) to about 28.1 (Y 289); from
        /// 290 it bends upward with q falling from 28 (Y 290) to about 9.9 (Y 720).
        /// </summary>
        private static void resetParabola(int startY)
        {
            if (startY < 290)
            {
                parabolaQuotient = 0.042f * startY + 16;
                parabolaInversed = false;
            }
            else
            {
                parabolaQuotient = -0.042f * (startY - 290) + 28;
                parabolaInversed = true;
            }
            // Guards the division by q² in getYOffsetForFrame.
            if (parabolaQuotient == 0)
                parabolaQuotient = 0.01f;
            parabolaFrame = 0;
            xOffsetHandler.reset();
            yOffsetHandler.reset();
        }
        /// <summary>
        /// Ends the flight and blanks every trail particle so none of it is drawn.
        /// </summary>
        public static void destroyGalratec()
        {
            setGalratecOffField();
            for (int i = 0; i < trailParticleArray.Length; i++)
            {
                trailParticleArray[i].alpha = trailParticleArray[i].width = 0;
            }
        }
        private static void setGalratecOffField()
        {
            galratecIsOnField = false;
            // With no left space present, acceptance is left as it is.
            if (FieldOfViewHandler.getLeftSpace() == null) return;
            FieldOfViewHandler.getLeftSpace().setShipAcceptsGalratec(true);
            FieldOfViewHandler.getRightSpace().setShipAcceptsGalratec(true);
        }
        public static void Update(GameTime gameTime)
        {
            if (galratecIsOnField)
            {
                // The left ship is checked before the right; a null renderer stops the loop.
                for (int i = 0; i < 2; i++)
                {
                    SpaceRenderer spaceRenderer;
                    if (i == 0) spaceRenderer = FieldOfViewHandler.getLeftSpace();
                    else spaceRenderer = FieldOfViewHandler.getRightSpace();
                    if (spaceRenderer == null) break;
                    Rectangle playerRect = spaceRenderer.getShipCollisionRect(false);

                    // A catch awards 2000 points and hands the flask to that ship; the flight ends
                    // before any movement this frame.
                    if (galratecCollidesWithShip(spaceRenderer))
                    {
                        spaceRenderer.addScore(2000, new Point(playerRect.X - 20, playerRect.Y - 50));
                        spaceRenderer.setShipHasGalratec(true);
                        setGalratecOffField();
                        return;
                    }
                    // Once the level is finished, the first ship that still accepts the flask is
                    // scored as if it caught it.
                    if (FieldOfViewHandler.getLevelFinished() && spaceRenderer.getShipAcceptsGalratec())
                    {
                        setGalratecOffField();
                        spaceRenderer.addScore(2000, new Point(playerRect.X - 20, playerRect.Y - 50));
                        return;
                    }
                }
                // Vertical speed example: q 16 gives 2/256 ≈ 0.008 on frame 1 and 1.0 on frame
                // 128.
                parabolaFrame++;
                float YDelta = getYOffsetForFrame(parabolaFrame);
                float XDelta = GalratecFlask.XDelta;
                // Each active shield divides these local copies, so with both shields near the
                // flask the divisions compound.
                checkShieldGravity(FieldOfViewHandler.getLeftSpace(), ref XDelta, ref YDelta);
                checkShieldGravity(FieldOfViewHandler.getRightSpace(), ref XDelta, ref YDelta);
                int XOffset = xOffsetHandler.addDisplacement(XDelta);
                int YOffset = yOffsetHandler.addDisplacement(YDelta);
                X += XOffset;
                Y += YOffset;
                // Tests the new position; it may take the flask off field, yet the trail particle
                // below is still added.
                checkForMissedFlask();
                // Spin direction follows the stored launch speed, not the shield-scaled copy.
                galratecRotation += 0.1f * Math.Sign(GalratecFlask.XDelta);
                addTrail(X, Y, XDelta, YDelta);
            }
            // Runs on every Update so trails and glow keep fading after the flask is gone.
            updateParticles();
            updateLaunchGlow();
        }
        private static float getYOffsetForFrame(int frame)
        {
            float YDelta = (2f * frame / (parabolaQuotient * parabolaQuotient));
            if (parabolaInversed) YDelta *= -1;
            return YDelta;
        }
        /// <summary>
        /// A ship that may not accept the flask never collides; the flask box is 35 by 35, starting
        /// 17 pixels up and left of X, Y.
        /// </summary>
        private static bool galratecCollidesWithShip(SpaceTennis.FieldOfView.SpaceRenderer spaceRenderer)
        {
            if (!spaceRenderer.getShipAcceptsGalratec()) return false;
            Rectangle galratecCollisionRect = new Rectangle(X - 17, Y - 17, 35, 35);
            Rectangle shipCollisionRect = spaceRenderer.getShipCollisionRect(true);
            return galratecCollisionRect.Intersects(shipCollisionRect);
        }
        /// <summary>
        /// Switches the caller's batch to additive back-to-front for trail and glows, then restores
        /// a default batch and draws the spinning flask on top. Every path ends with Begin called,
        /// so the caller's later End still pairs up.
        /// </summary>
        public static void Draw(SpriteBatch sb)
        {
            sb.End();
            sb.Begin(SpriteSortMode.BackToFront, BlendState.Additive);
            for (int i = 0; i < trailParticleArray.Length; i++)
            {
                sb.Draw(SpaceTennis.WorldSpriteHashtable.GetSprite("galratectrail"), new Rectangle(trailParticleArray[i].X, trailParticleArray[i].Y, (int)trailParticleArray[i].width, 58), null, Color.White * trailParticleArray[i].alpha, trailParticleArray[i].rotation, new Vector2(10, 9), SpriteEffects.None, 0);
            }
            drawLaunchGlow(sb);
            if (!galratecIsOnField)
            {
                sb.End();
                sb.Begin();
                return;
            }
            sb.Draw(SpaceTennis.WorldSpriteHashtable.GetSprite("galratecglow"), new Vector2(X, Y), null, Color.White, 0, new Vector2(35, 35), 1, SpriteEffects.None, 0);
            sb.End();
            sb.Begin();
            sb.Draw(SpaceTennis.WorldSpriteHashtable.GetSprite("galratec"), new Vector2(X, Y), null, Color.White, galratecRotation, new Vector2(17, 17), 1, SpriteEffects.None, 0);
        }
        /// <summary>
        /// A miss is charged by side: moving left past X 0, or leaving top or bottom with X &lt;
        /// 640, goes to the left ship; moving right past 1270, or leaving vertically with X ≥ 640,
        /// goes to the right ship.
        /// </summary>
        private static void checkForMissedFlask()
        {
            if ((XDelta < 0 && X < 0) || ((Y < 0 || Y > 720) && (X < 640)))
            {
                setGalratecOffField();
                if (FieldOfViewHandler.getLeftSpace() != null)
                    FieldOfViewHandler.getLeftSpace().missedGalratec(X, Y);
            }
            else if ((XDelta > 0 && X > 1270) || ((Y < 0 || Y > 720) && (X >= 640)))
            {
                setGalratecOffField();
                if (FieldOfViewHandler.getRightSpace() != null)
                    FieldOfViewHandler.getRightSpace().missedGalratec(X, Y);
            }
        }
        /// <summary>
        /// Modifier is 3 - 0.01 × distance from the ship center to (X+10, Y+10), clamped to 1..3.
        /// Distance 0 divides the speed by 3, 100 by 2, and 200 or more leaves it unchanged.
        /// </summary>
        private static void checkShieldGravity(SpaceRenderer spaceRenderer, ref float XDelta, ref float YDelta)
        {
            if (spaceRenderer == null || !spaceRenderer.getShieldActive()) return;
            Rectangle shipRect = spaceRenderer.getShipCollisionRect(true);
            Point shipPoint = new Point(shipRect.X + shipRect.Width / 2, shipRect.Y + shipRect.Height / 2);
            Vector2 gravityVector = new Vector2(shipPoint.X - (X + 10), shipPoint.Y - (Y + 10));
            float gravityModifier = -0.01f * gravityVector.Length() + 3;
            gravityModifier = MathHelper.Clamp(gravityModifier, 1, 3);
            XDelta /= gravityModifier;
            YDelta /= gravityModifier;
        }

        /// <summary>
        /// Alpha falls from 1 by 1/40 per frame; frame 20 gives 0.5, and past frame 40 it turns
        /// negative and the glow is switched off here.
        /// </summary>
        private static void drawLaunchGlow(SpriteBatch sb)
        {
            if (launchGlowFrame == 0) return;
            float alpha = 1 - launchGlowFrame / 40f;
            if (alpha < 0)
            {
                launchGlowFrame = 0;
                return;
            }
            sb.Draw(SpaceTennis.WorldSpriteHashtable.GetSprite("bullethellglow"), new Rectangle(launchGlowPoint.X, launchGlowPoint.Y, 250, 250), null, new Color(150, 255, 150) * alpha, 0, new Vector2(46, 46), SpriteEffects.None, 0);

        }
        /// <summary>
        /// Counts only while a glow is active.
        /// </summary>
        private static void updateLaunchGlow()
        {
            if (launchGlowFrame == 0) return;
            launchGlowFrame++;
        }
        private static void resetLaunchGlow(Point glowPoint)
        {
            launchGlowPoint = glowPoint;
            launchGlowFrame = 1;
        }
        /// <summary>
        /// Overwrites the oldest slot; rotation is the heading from this frame's actual deltas plus
        /// about a quarter turn.
        /// </summary>
        private static void addTrail(int X, int Y, float XDelta, float YDelta)
        {
            trailParticleArray[galratecIndexToReuse] = new TrailParticle();
            trailParticleArray[galratecIndexToReuse].X = X;
            trailParticleArray[galratecIndexToReuse].Y = Y;
            trailParticleArray[galratecIndexToReuse].width = 22;
            trailParticleArray[galratecIndexToReuse].alpha = 1;
            trailParticleArray[galratecIndexToReuse].rotation = (float)Math.Atan2(YDelta, XDelta) + 1.57f;
            galratecIndexToReuse = (galratecIndexToReuse + 1) % trailParticleArray.Length;
        }
        /// <summary>
        /// Width drops 0.18 and alpha 0.014 per frame: from 22 and 1, alpha reaches 0 after about
        /// 72 frames and width after about 123. Each struct is copied out, so it must be written
        /// back.
        /// </summary>
        private static void updateParticles()
        {
            for (int i = 0; i < trailParticleArray.Length; i++)
            {
                TrailParticle tp = trailParticleArray[i];
                tp.width = Math.Max(tp.width - 0.18f, 0);
                tp.alpha = Math.Max(tp.alpha - 0.014f, 0);
                trailParticleArray[i] = tp;
            }
        }

        #region Accessors for AI

        public static Point AIGetGalratecPoint()
        {
            return new Point(X, Y);
        }
        /// <summary>
        /// Predicts speed for any frame from the launch values only; shield slowing is not
        /// included.
        /// </summary>
        public static Vector2 AIGetGalratecSpeedOnFrame(int frame)
        {
            return new Vector2(XDelta, getYOffsetForFrame(frame));
        }
        public static bool AIGetGalratecOnField()
        {
            return galratecIsOnField;
        }
        public static bool AIGalratecHeadingRight()
        {
            // A zero speed counts as not heading right.
            return XDelta > 0;
        }

        #endregion
    }
}
