/*
 * Runs one ship's view of the level, whether driven by a pad or by the AI handler, and renders it
 * into its own offscreen target. Each frame Update advances the visible level segments, shield,
 * miss marker, HUD and score timers, ship movement and the galratec countdown. preDraw first runs
 * the auxiliary preDraw passes, then paints background, segments, ship, effects and HUD into the
 * target, and Draw presents that target through the distortion map into worldRect. Ship state
 * (normal, blown up, respawning, finished) gates movement, damage, shield and the galratec, and a
 * death runs a 200-update countdown, a 75-frame respawn glow and a mercy period. The galratec
 * rally count and countdown speed are static, so every renderer shares and resets them.
 * setBackgroundRenderer must be called before the first Update or preDraw, since bgRender is used
 * without a null check.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using SpaceTennis.Audio;
using SpaceTennis.LevelBackgrounds;
using SpaceTennis.LevelGeneration;
using SpaceTennis.LevelObjects;
using SpaceTennis.MainMenu;
using SpaceTennis.Misc;

namespace SpaceTennis.FieldOfView
{
    /// <summary>
    /// Everything inside this class works in local coordinates from (0,0) to the size of worldRect;
    /// only getShipCollisionRect(true), missedGalratec's input and the final Draw involve screen
    /// space.
    /// </summary>
    public class SpaceRenderer
    {
        /// <summary>
        /// Sized to worldRect, cleared to black and refilled on every preDraw, then handed to the
        /// distortion map in Draw.
        /// </summary>
        private RenderTarget2D spaceRenderTarget;

        /// <summary>
        /// Decides which parts of Update run: BLOWN_UP only counts toward respawn, while NORMAL,
        /// RESPAWNING and FINISHED_LEVEL move the ship and run the respawn glow. It also masks the
        /// shield, damage and the galratec.
        /// </summary>
        private SpaceRendererShipState shipState;
        /// <summary>
        /// Created only for the CPU controller and left null otherwise; updateShipPosition
        /// dereferences it only in the CPU case.
        /// </summary>
        private AIHandler AIhandler;

        private DistortionMap distortionMapHandler;

        /// <summary>
        /// Ship centre in render-target coordinates; the collision rectangle, sprites, exhaust and
        /// score popups are all placed relative to it.
        /// </summary>
        private Point shipCenterPoint;
        /// <summary>
        /// Smoothed movement vector whose length is capped at 1; each update moves the ship by 7
        /// times it, so at most 7 pixels per axis.
        /// </summary>
        private Vector2 shipAcceleration;
        private ShipExhaustParticles shipExhaust;
        //For animations purpose
        private float shipDestinationAngle;
        /// <summary>
        /// Radians; eased toward shipDestinationAngle by 0.05 per update in Update, and used to
        /// rotate the sprites, lights and exhaust.
        /// </summary>
        private float shipCurrentAngle;
        /// <summary>
        /// Drives the blinking ship lights, which repeat every 100 frames; it advances only while
        /// the ship is not blown up.
        /// </summary>
        private int lightsFrame;

        private BackgroundRenderer bgRender;

        /// <summary>
        /// Raw holding flag; callers should use getShipHasGalratec, which also hides it while the
        /// ship is blown up, respawning or finished.
        /// </summary>
        private bool shipGalratec;
        private bool shipAcceptsGalratec;
        /// <summary>
        /// Counts down from 360 by galratecRallyTimerSpeed per update while the galratec is held;
        /// at or below zero the ship explodes. Lower values also tint the ship red and raise the
        /// warning volume.
        /// </summary>
        private float galratecTimer;
        /// <summary>
        /// Static, so all renderers share one rally count; the constructor, a miss or any explosion
        /// resets it for every ship.
        /// </summary>
        private static int galratecRally = 0;
        /// <summary>
        /// Derived as rally/5 + 1 clamped to 1.4..5.5. Rally 0 gives 1, clamped up to 1.4; rally 10
        /// gives 3; rally 23 gives 5.6, clamped to 5.5.
        /// </summary>
        private static float galratecRallyTimerSpeed;

        /// <summary>
        /// Top-left of the red miss marker in local coordinates, clamped so the 40x45 sprite and
        /// the penalty text below it stay inside the area.
        /// </summary>
        private Point missedXPoint;
        /// <summary>
        /// Zero means no marker; otherwise it counts up each update, drawing ends after 65 and the
        /// galratec flag returns at 50.
        /// </summary>
        private int missedXFrame;

        private SpaceRendererControls controller;
        private bool onLeft;

        private Rectangle worldRect;

        /// <summary>
        /// Between 0 and maxShieldBattery. It drains by one per update while the shield is up, and
        /// it is also the pixel width of the HUD shield bar.
        /// </summary>
        public int shieldBattery;
        /// <summary>
        /// Ranges 0..maxHealth; zero only while blown up, and finalizeRespawn restores it to full.
        /// </summary>
        private byte currentHealth;
        /// <summary>
        /// Zero means the ship can be hurt; after a hit it counts 1..89 and then returns to 0,
        /// giving 89 updates of invulnerability while the ship sprite flashes.
        /// </summary>
        private int afterHitMercyFrame;
        /// <summary>
        /// Starts at 1 in blowShipUp and counts up while BLOWN_UP; at timeUntilRespawn the ship is
        /// moved back and the respawn glow starts. Frames 1..29 also drive the white flash in
        /// preDraw.
        /// </summary>
        private int afterDeathRespawnFrame;
        private const int timeUntilRespawn = 200;

        private bool shieldActive;
        /// <summary>
        /// Counts the updates the shield has been held; frames 1..4 draw the turn-on sprite and
        /// frame 1 plays the raise sound. It returns to 0 when the shield drops.
        /// </summary>
        private int shieldTurnOnFrame;
        /// <summary>
        /// Volume reached by the galratec warning when the timer hits zero; clockGalratecTimer
        /// scales it linearly from timer 150 down to 0.
        /// </summary>
        private const float maxWarningVolume = 0.8f;
        /// <summary>
        /// Also the maximum shield bar width in pixels, so a full battery lasts 310 updates of held
        /// shield.
        /// </summary>
        private const int maxShieldBattery = 310;

        private const byte maxHealth = 3;
        /// <summary>
        /// Health dots collected toward the next heart; it wraps to 0 when it reaches
        /// maxHealthDots.
        /// </summary>
        private int healthDotCount;
        private const int maxHealthDots = 6;
        /// <summary>
        /// Zero when idle; set to 1 on each dot pickup, it counts up and drawHUD clears it after
        /// 22, blinking the dot counter.
        /// </summary>
        private int healthDotFlashFrame;
        public bool hasHUD = true;
        
        /// <summary>
        /// Frame counter for the heart gain or loss animation; it advances only while
        /// endHeartAnimType is not NO_ANIMATION and restarts at 0 when a new one begins.
        /// </summary>
        private int endHeartAnimFrame;
        private enum EndHeartAnimationType
        {
            NO_ANIMATION,
            HEART_GAIN,
            HEART_LOSS
        }
        /// <summary>
        /// Chosen by damageShip (loss) and addHealth (gain) and cleared by drawHealthHearts when
        /// its animation finishes.
        /// </summary>
        private SpaceRenderer.EndHeartAnimationType endHeartAnimType;

        /// <summary>
        /// Set to 1 by a hit and to 77 by finalizeRespawn, then counted up each update. Frames
        /// 1..39 show the red side overlay, 1..69 turn the hearts orange, and the hearts blink
        /// until drawHealthHearts clears it after 96. Starting at 77 therefore gives a blink with
        /// no overlay and normal colours.
        /// </summary>
        private int damageOverlayFrame;
        /// <summary>
        /// Horizontal push gathered from setWindOffset during a frame and applied once, then
        /// cleared, by updateShipPosition.
        /// </summary>
        private int windOffset;

        /// <summary>
        /// Zero when idle; playSunImpact starts it at 1 and updateSunImpact clears it after 40,
        /// which blocks repeats of the sound in that window.
        /// </summary>
        private int sunImpactFrame;

        /// <summary>
        /// Level slices 620 pixels tall; the slice at index scroll/620 and the one after it are the
        /// only ones updated, pre-drawn and drawn.
        /// </summary>
        private List<SpaceRendererSegment> segments;
        /// <summary>
        /// Created lazily by addAbsoluteObject, so it stays null for levels without such objects;
        /// drawOrUpdateSegments checks for null.
        /// </summary>
        private List<SpaceRendererAbsoluteObject> absoluteObjects;
        public bool segmentsNeedPreDraw = false;

        /// <summary>
        /// One particle of the respawn effect: it starts 70..149 pixels from the ship and moves
        /// inward while fading in.
        /// </summary>
        private struct RespawnGlowSpark
        {
            public Vector2 offsetFromCenter;
            public Vector2 travelPerFrame;
            public int sparkSize;
            public float alpha;
        }

        /// <summary>
        /// Nine sparks, refilled with random values by each startRespawnGlow call.
        /// </summary>
        private RespawnGlowSpark[] respawnSparks;

        /// <summary>
        /// Zero when idle; counts from 1 after a respawn starts, finishes the respawn at 43 and
        /// ends the glow at 75.
        /// </summary>
        private int respawnGlowFrame;

        /// <summary>
        /// Kept at zero or above by addScore; the CPU ship never scores.
        /// </summary>
        public int score;

        /// <summary>
        /// One floating score popup; frame 0 marks an empty slot, and width is the measured text
        /// width used to size the glow behind it.
        /// </summary>
        private struct ScoreOverlay
        {
            public string text;
            public Vector2 position;
            public int frame;
            public int width;
        }

        /// <summary>
        /// Ring buffer of three popups; a fourth popup overwrites the oldest.
        /// </summary>
        private ScoreOverlay[] scoreOverlays;

        /// <summary>
        /// Slot the next popup will overwrite, which is also the oldest slot; drawScoreOverlays
        /// starts here to draw oldest first.
        /// </summary>
        private int scoreOverlayReplacementIndex;

        //CONSTRUCTOR

        public SpaceRenderer(Rectangle worldRect, GraphicsDevice graphics, SpaceRendererControls shipController, bool onLeft, int levelNumber)
        {
            this.worldRect = worldRect;
            this.shipState = SpaceRendererShipState.NORMAL;
            // Matches the world rectangle's size exactly, since all drawing uses local coordinates
            // and Draw stretches nothing.
            this.spaceRenderTarget = new RenderTarget2D(graphics, worldRect.Width, worldRect.Height, false, SurfaceFormat.Color, DepthFormat.Depth16);
            // The ship starts centred; resetForControllerLabel and respawnAfterDeath also move it
            // later.
            this.shipCenterPoint = new Point(worldRect.Width / 2, worldRect.Height / 2);
            this.controller = shipController;
            this.onLeft = onLeft;

            // The computer ship gets its AI handler and no HUD; every other controller shows a
            // HUD.
            if (this.controller == SpaceRendererControls.CPU)
            {
                AIhandler = new AIHandler(this);
                this.hasHUD = false;
            }
            else
                this.hasHUD = true;

            this.shipAcceptsGalratec = true;
            // Sets the countdown to 360 and silences the warning sound.
            this.resetGalratecTimer();
            // Resets the static rally, which also slows the countdown of any other renderer
            // already running.
            setRallyValue(0);

            this.shipExhaust = new ShipExhaustParticles();
            this.shipDestinationAngle = 0;

            this.segmentsNeedPreDraw = false;
            // The list has to exist before the level generator receives this renderer.
            this.segments = new List<SpaceRendererSegment>();
            LevelGenerator.generateLevel(this, levelNumber);

            // Death and miss statistics start from zero for each renderer.
            statDeaths = 0;
            statMisses = 0;

            //Health value
            this.currentHealth = maxHealth;
            healthDotCount = 0;
            shieldBattery = maxShieldBattery;

            // Nine sparks; the count is taken from the array length everywhere else.
            this.respawnSparks = new RespawnGlowSpark[9];

            this.lightsFrame = 0;
            this.damageOverlayFrame = 0;
            this.sunImpactFrame = 0;

            this.distortionMapHandler = new DistortionMap();

            // Three popup slots; the modulo arithmetic in addScore and drawScoreOverlays uses the
            // array length.
            this.scoreOverlays = new ScoreOverlay[3];
            this.scoreOverlayReplacementIndex = 0;
        }

        /// <summary>
        /// Binds this renderer's target, clears it to black and begins a default batch;
        /// endOffscreenDraw must follow to restore the back buffer.
        /// </summary>
        private void beginOffscreenDraw(SpriteBatch sb)
        {
            sb.GraphicsDevice.SetRenderTarget(this.spaceRenderTarget);
            sb.GraphicsDevice.Clear(Color.Black);
            sb.Begin();
        }
        private void endOffscreenDraw(SpriteBatch sb)
        {
            sb.End();
            sb.GraphicsDevice.SetRenderTarget(null);
        }

        /// <summary>
        /// Builds this frame's image in the offscreen target. The auxiliary preDraw calls each end
        /// their own batch, as their comments say, and they run before this target is bound. Inside
        /// the block the order is also the layering: background, segments, ship, respawn glow,
        /// foreground layer, miss marker, damage overlay, HUD, then the death flash and controller
        /// label on top.
        /// </summary>
        public void preDraw(SpriteBatch sb)
        {
            // The timer pie is prepared only while the ship actually holds the galratec.
            if (this.getShipHasGalratec())
                GalratecTimer.preDraw(sb); //End SpriteBatch in function

            if (getShieldActive())
                ShieldPainter.preDraw(sb); //End SpriteBatch in function
            this.bgRender.preDraw(sb); //End SpriteBatch in function

            // Set by level content that needs its own preparation pass; only the two visible
            // segments are pre-drawn.
            if (this.segmentsNeedPreDraw)
                preDrawSegments(sb); //End SpriteBatch in funtion

            this.distortionMapHandler.preDraw(sb); //End SpriteBatch in function

            beginOffscreenDraw(sb);
            {
                this.bgRender.Draw(sb);
                drawOrUpdateSegments(false, null, sb);
                drawShip(sb);
                this.drawRespawnGlow(sb);
                this.bgRender.drawAtop(sb);
                drawMissedX(sb);
                drawDamageOverlay(sb);
                drawHUD(sb);

                //This should be with HUD, but I wanted it above the stars
                if (afterDeathRespawnFrame > 0 && afterDeathRespawnFrame < 30)
                {
                    sb.End();
                    // The batch is restarted in additive mode for the flash and then restored to a
                    // default batch so later draws behave normally.
                    sb.Begin(SpriteSortMode.BackToFront, BlendState.Additive);
                    int opacity = 120 - 4 * this.afterDeathRespawnFrame;
                    sb.Draw(WorldSpriteHashtable.GetSprite("whitepixel"), new Rectangle(0, 0, this.worldRect.Width, this.worldRect.Height), new Color(opacity, opacity, opacity));
                    sb.End();
                    sb.Begin();
                }

                this.drawControllerLabel(sb);
            }
            endOffscreenDraw(sb);
        }
        /// <summary>
        /// Presents the image built by preDraw; it must come after preDraw in the same frame, or it
        /// shows the previous frame's image.
        /// </summary>
        public void Draw(SpriteBatch sb)
        {
            this.distortionMapHandler.Draw(sb, this.spaceRenderTarget, this.worldRect);
        }
        /// <summary>
        /// Advances one frame of simulation. The segments and absolute objects update first,
        /// against the current scroll, followed by the background, the timers, the ship and finally
        /// the galratec countdown.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            // Mercy counter: once started by a hit or a respawn it runs until 90 and then turns
            // off.
            if (afterHitMercyFrame > 0)
            {
                afterHitMercyFrame++;
                if (afterHitMercyFrame >= 90)
                    afterHitMercyFrame = 0;
            }

            // Segments and absolute objects update before the ship moves, so collision
            // intersections use the ship position from the previous frame.
            drawOrUpdateSegments(true, gameTime, null);

            //Update member variables
            bgRender.Update(gameTime);
            updateShield();
            updateMissedX();
            updateHUDAndDamageOverlay();
            updateSunImpact();
            updateControllerLabel();

            this.distortionMapHandler.Update();

            // Switches to FINISHED_LEVEL only once, from NORMAL; resetting the timer silences the
            // warning, and getShipHasGalratec then reports false.
            if (shipState == SpaceRendererShipState.NORMAL && FieldOfViewHandler.getLevelFinished())
            {
                resetGalratecTimer();
                this.shipState = SpaceRendererShipState.FINISHED_LEVEL;
            }

            if (shipState == SpaceRendererShipState.BLOWN_UP)
            {
                // Parks the ship far left of the area so its collision rectangle overlaps nothing
                // while it is destroyed.
                shipCenterPoint.X = -1500;
                afterDeathRespawnFrame++;
                // After 200 updates the motion and angles are zeroed so the ship reappears still
                // and upright.
                if (afterDeathRespawnFrame >= timeUntilRespawn)
                {
                    shipAcceleration = new Vector2(0, 0);
                    shipCurrentAngle = 0;
                    shipDestinationAngle = 0;
                    respawnAfterDeath();
                }
            }
            else if (shipState == SpaceRendererShipState.NORMAL || shipState == SpaceRendererShipState.RESPAWNING || shipState == SpaceRendererShipState.FINISHED_LEVEL)
            {
                // Lights, respawn glow and movement run only while the ship exists on screen,
                // including during the respawn and after the level finishes.
                lightsFrame++;
                updateRespawnGlow();
                updateShipPosition();
            }

            //Exhaust position and current and destination angle
            bool isShipDead = (shipState == SpaceRendererShipState.BLOWN_UP || shipState == SpaceRendererShipState.RESPAWNING);
            // A point 30 pixels below the centre, rotated with the ship, so the exhaust stays at
            // its tail while it tilts; the extra -8 in X shifts the emitter left.
            Vector2 offset = new Vector2(0, 30);
            offset = Vector2.Transform(offset, Matrix.CreateRotationZ(shipCurrentAngle));
            shipExhaust.Update(gameTime, offset, new Vector2(shipCenterPoint.X - 8 + offset.X, shipCenterPoint.Y + offset.Y), !isShipDead);
            // Eases the tilt by 0.05 radians per update and snaps once within 0.05 so it settles
            // rather than oscillating around the target.
            if (shipCurrentAngle != shipDestinationAngle)
            {
                if (MathHelper.Distance(shipCurrentAngle, shipDestinationAngle) < 0.05f)
                    shipCurrentAngle = shipDestinationAngle;
                else if (shipCurrentAngle < shipDestinationAngle)
                    shipCurrentAngle += 0.05f;
                else
                    shipCurrentAngle -= 0.05f;
            }

            // Only human controllers can jettison with the A button; shootGalratec itself ignores
            // the call when nothing is held.
            if (this.playerJettisonedGalratec())
            {
                this.shootGalratec();
            }

            // The countdown runs only while the galratec is held and the ship is in a state that
            // allows it; reaching zero explodes the ship with the green explosion colour.
            if (this.getShipHasGalratec())
            {
                this.clockGalratecTimer();
                if (this.galratecTimer <= 0)
                {
                    this.blowShipUp(true);
                }
            }
        }

        /// <summary>
        /// Picks an input direction, smooths it into shipAcceleration, moves the ship, adds wind
        /// and clamps the result. While the controller-label fly-in is running, the ship is pushed
        /// straight up and the clamp is skipped, so it can enter from below the area.
        /// </summary>
        private void updateShipPosition()
        {
            Vector2 direction;
            bool updateScreenPosition;
            if (this.controllerInitialShipMovement > 0)
            {
                // Positive Y moves the ship up because Y is subtracted below.
                direction = new Vector2(0, this.controllerInitialShipMovement);
                updateScreenPosition = false;
            }
            else
            {
                updateScreenPosition = true;
                switch (this.controller)
                {
                    case SpaceRendererControls.CPU:
                        // The AI is asked for its movement only here, once per update while the
                        // ship is alive.
                        AIhandler.Update();
                        direction = AIhandler.differenceThisFrame;
                        break;
                    case SpaceRendererControls.P1_BOTH_TRIGGERS:
                    case SpaceRendererControls.P1_LEFT_STICK:
                        direction = ControllerHandler.players[0].getLeftStick();
                        break;
                    case SpaceRendererControls.P1_RIGHT_STICK:
                        direction = ControllerHandler.players[0].getRightStick();
                        break;
                    case SpaceRendererControls.P2:
                        direction = ControllerHandler.players[1].getLeftStick();
                        break;
                    // Any other controller leaves the ship where it is and skips the angle update.
                    default:
                        return;
                }
            }

            //Update Ship's destination angle based on x coord
            Vector2 c = new Vector2(direction.X, -2);
            shipDestinationAngle = (float)Math.Atan2(c.Y, c.X) + MathHelper.ToRadians(90);

            // Moves shipAcceleration 18% of the way toward the input each update, an exponential
            // ease. Starting from rest with full right input, the first update gives 0.18, which
            // becomes a 1-pixel step after truncation.
            Vector2 direction2Accel = direction - shipAcceleration;
            shipAcceleration = shipAcceleration + (direction2Accel * 0.18f);
            // Caps the vector at length 1 so diagonal input is no faster than straight input.
            if (shipAcceleration.Length() > 1)
                shipAcceleration.Normalize();
            shipCenterPoint.X += (int)(7 * shipAcceleration.X);
            // Stick up is positive Y while screen Y grows downward, hence the subtraction.
            shipCenterPoint.Y -= (int)(7 * shipAcceleration.Y);

            //Add middle segment offset
            shipCenterPoint.X += windOffset;
            windOffset = 0;

            if (updateScreenPosition)
            {
                // Keeps the centre at least 20 pixels inside the area; this is skipped during the
                // fly-in.
                shipCenterPoint.X = (int)MathHelper.Clamp(shipCenterPoint.X, 20, worldRect.Width - 20);
                shipCenterPoint.Y = (int)MathHelper.Clamp(shipCenterPoint.Y, 20, worldRect.Height - 20);
            }
        }
        /// <summary>
        /// A 68x40 box that reaches 34 pixels left and right, 16 above and 24 below the centre, and
        /// does not rotate with the ship. It is in local coordinates unless absoluteToScreen adds
        /// the world rectangle's origin.
        /// </summary>
        public Rectangle getShipCollisionRect(bool absoluteToScreen)
        {
            Rectangle r = new Rectangle(shipCenterPoint.X - 34, shipCenterPoint.Y - 16, 68, 40);
            if (absoluteToScreen)
            {
                r.X += worldRect.X;
                r.Y += worldRect.Y;
            }
            return r;
        }
        /// <summary>
        /// Draws nothing while dead or respawning; otherwise it draws the exhaust, hull and cockpit
        /// with a shared rotation, then the lights and the shield.
        /// </summary>
        private void drawShip(SpriteBatch sb)
        {
            if (shipState == SpaceRendererShipState.BLOWN_UP || shipState == SpaceRendererShipState.RESPAWNING)
                return;

            shipExhaust.Draw(sb, new Color(240, 240, 255));

            Texture2D shipBase = WorldSpriteHashtable.GetSprite("ship-base");
            Texture2D shipCockpit = WorldSpriteHashtable.GetSprite("ship-cockpit");

            float colourCorrection = 1;

            //The ship is invulnerable for a time, and to signal this, it flashes.
            if (afterHitMercyFrame > 0)
                if ((afterHitMercyFrame / 4) % 2 == 0)
                    colourCorrection = 0.6f;

            Color baseColour;
            Color cockpitColour = tintRedOnGalratecOverheat(Color.White);
            // The hull colour tells the two sides apart: bluish on the left, greenish on the
            // right.
            if (shipOnLeftScreen())
                baseColour = new Color(180, 180, 240);
            else
                baseColour = new Color(160, 200, 165);

            baseColour = tintRedOnGalratecOverheat(baseColour);

            // 100x70 sprites drawn at the centre and rotated about their own middle (50,35), so
            // the ship turns in place.
            sb.Draw(shipBase, new Rectangle(this.shipCenterPoint.X, this.shipCenterPoint.Y, 100, 70), null, baseColour * colourCorrection, this.shipCurrentAngle, new Vector2(50, 35), SpriteEffects.None, 0);
            sb.Draw(shipCockpit, new Rectangle(this.shipCenterPoint.X, this.shipCenterPoint.Y, 100, 70), null, cockpitColour * colourCorrection, this.shipCurrentAngle, new Vector2(50, 35), SpriteEffects.None, 0);

            this.drawShipLights(sb);
            this.drawShield(sb);
        }
        /// <summary>
        /// Below timer 120, the colour is blended toward red by (120 - timer)/180. At 60 that is a
        /// third of the way, and at 0 two thirds, so the ship never turns fully red.
        /// </summary>
        private Color tintRedOnGalratecOverheat(Color colour)
        {
            if (galratecTimer < 120)
                return StaticUtilities.colourInterpolation(colour, new Color(255, 10, 10), (120 - galratecTimer) / 180);
            return colour;
        }
        /// <summary>
        /// Two pairs of additive glows whose blink cycles are 50 frames apart; each offset is
        /// rotated with the ship so the lights stay on the hull.
        /// </summary>
        private void drawShipLights(SpriteBatch sb)
        {
            sb.End();
            sb.Begin(SpriteSortMode.BackToFront, BlendState.Additive);

            int f2 = (lightsFrame + 50) % 100;
            int f1 = (lightsFrame) % 100;

            float s = getLightsFrameAlpha(f1);
            float s2 = getLightsFrameAlpha(f2);

            Matrix shipAngleMatrix = Matrix.CreateRotationZ(shipCurrentAngle);
            for (int i = 0; i < 2; i++)
            {
                Vector2 lightOffset;
                if (i == 0)
                    lightOffset = Vector2.Transform(new Vector2(-22, 19), shipAngleMatrix);
                else
                    lightOffset = Vector2.Transform(new Vector2(34, 18), shipAngleMatrix);

                // The rectangle is placed at the light position while the origin is given in
                // texture pixels, which centres the glow sprite on that point.
                sb.Draw(WorldSpriteHashtable.GetSprite("bullethellglow"), new Rectangle((int)(this.shipCenterPoint.X + lightOffset.X), (int)(this.shipCenterPoint.Y + lightOffset.Y), 40, 40), null, new Color(150, 170, 255) * s, 0, new Vector2(47, 47), SpriteEffects.None, 0);
            }
            for (int i = 0; i < 2; i++)
            {
                Vector2 lightOffset;
                if (i == 0)
                    lightOffset = Vector2.Transform(new Vector2(-33, 18), shipAngleMatrix);
                else
                    lightOffset = Vector2.Transform(new Vector2(23, 19), shipAngleMatrix);

                sb.Draw(WorldSpriteHashtable.GetSprite("bullethellglow"), new Rectangle((int)(this.shipCenterPoint.X + lightOffset.X), (int)(this.shipCenterPoint.Y + lightOffset.Y), 40, 40), null, new Color(150, 170, 255) * s2, 0, new Vector2(47, 47), SpriteEffects.None, 0);
            }

            sb.End();
            sb.Begin();
        }
        /// <summary>
        /// Blink envelope over a 100-frame cycle: frames 0..11 rise by 1/12 per frame to about
        /// 0.92, frame 12 jumps to 1, then it falls by 0.0125 per frame to 0 at frame 92 and stays
        /// dark until the cycle restarts.
        /// </summary>
        private float getLightsFrameAlpha(int lightsFrame)
        {
            if (lightsFrame < 12)
                return 0.083333333333333f * lightsFrame;

            lightsFrame -= 12;
            float v = -0.0125f * lightsFrame + 1;
            return Math.Max(v, 0);
        }
        /// <summary>
        /// Must be called before the first Update or preDraw; both use bgRender without a null
        /// check.
        /// </summary>
        public void setBackgroundRenderer(BackgroundRenderer renderer)
        {
            this.bgRender = renderer;
        }
        public void setShipAcceptsGalratec(bool acceptsGalratec)
        {
            this.shipAcceptsGalratec = acceptsGalratec;
        }
        public bool getShipAcceptsGalratec()
        {
            return this.shipAcceptsGalratec;
        }
        /// <summary>
        /// Gaining or losing the galratec both restart the countdown at 360. Gaining also increases
        /// the shared rally, so each catch makes the next countdown faster for every ship.
        /// </summary>
        public void setShipHasGalratec(bool hasGalratec)
        {
            this.shipGalratec = hasGalratec;

            this.resetGalratecTimer();
            if (hasGalratec)
                setRallyValue(galratecRally + 1);
        }
        /// <summary>
        /// The raw flag can stay true through a death, so this hides it while blown up, respawning
        /// or finished; once the state is NORMAL again the ship still holds it.
        /// </summary>
        public bool getShipHasGalratec()
        {
            return this.shipGalratec && this.shipState != SpaceRendererShipState.FINISHED_LEVEL && this.shipState != SpaceRendererShipState.BLOWN_UP && this.shipState != SpaceRendererShipState.RESPAWNING;
        }
        /// <summary>
        /// Releasing the galratec pays more the later it is done. For example, with the timer at
        /// 100 the reward falls in the 135 band and gives 8000, while holding until 20 or less
        /// gives 20000. horzOffset shifts the popup further left for the five-digit rewards.
        /// </summary>
        public void shootGalratec()
        {
            if (!this.getShipHasGalratec())
                return;

            int _score, horzOffset;
            if (galratecTimer <= 20)
            {
                _score = 20000;
                horzOffset = 50;
            }
            else if (galratecTimer <= 60)
            {
                _score = 16000;
                horzOffset = 50;
            }
            else if (galratecTimer <= 90)
            {
                _score = 12000;
                horzOffset = 50;
            }
            else if (galratecTimer <= 135)
            {
                _score = 8000;
                horzOffset = 40;
            }
            else if (galratecTimer <= 180)
            {
                _score = 6000;
                horzOffset = 40;
            }
            else if (galratecTimer <= 240)
            {
                _score = 2000;
                horzOffset = 40;
            }
            else
            {
                _score = 1000;
                horzOffset = 40;
            }
            addScore(_score, new Point(this.shipCenterPoint.X - horzOffset, this.shipCenterPoint.Y - 80));
            this.getShipCollisionRect(true);
            // Afterwards the ship no longer holds it, which also resets the countdown and warning.
            GalratecFlask.resetGalratec(this);
            this.setShipHasGalratec(false);

            MusicHandler.playSoundEffect("galratecshoot");

            // Light rumble for 12 frames; the CPU ship does not rumble.
            this.rumbleController(12, 0.6f);
        }
        /// <summary>
        /// Sets 360 as the full countdown and silences the warning; it is used for new catches,
        /// releases, respawns and the end of the level.
        /// </summary>
        private void resetGalratecTimer()
        {
            this.galratecTimer = 360;
            GalratecTimer.setWarningVolume(0);
        }
        /// <summary>
        /// Advances the countdown by the shared rally speed. The warning volume is 0.8 - 0.00533 *
        /// timer, which is zero at timer 150 and 0.8 at 0, so it is only set below 150.
        /// </summary>
        private void clockGalratecTimer()
        {
            this.galratecTimer -= galratecRallyTimerSpeed;
            GalratecTimer.changePieAngle((int)galratecTimer);
            float warningVolume = -0.0053333333f * this.galratecTimer + maxWarningVolume;
            if (warningVolume > 0)
                GalratecTimer.setWarningVolume(warningVolume);
        }
        public int getGalratecTimer()
        {
            return (int)galratecTimer;
        }
        /// <summary>
        /// Updates both static values together; always change the rally through this method so the
        /// speed stays in step.
        /// </summary>
        private static void setRallyValue(int rally)
        {
            SpaceRenderer.galratecRally = rally;
            galratecRallyTimerSpeed = MathHelper.Clamp(((float)rally / 5) + 1, 1.4f, 5.5f);
        }
        /// <summary>
        /// The CPU controller never jettisons here; pad controllers use A on the pad they are
        /// mapped to.
        /// </summary>
        private bool playerJettisonedGalratec()
        {
            switch (this.controller)
            {
                case SpaceRendererControls.P1_BOTH_TRIGGERS:
                case SpaceRendererControls.P1_LEFT_STICK:
                case SpaceRendererControls.P1_RIGHT_STICK:
                    return ControllerHandler.players[0].getIsAPressed();
                case SpaceRendererControls.P2:
                    return ControllerHandler.players[1].getIsAPressed();
            }
            return false;
        }
        /// <summary>
        /// Called with screen coordinates. It clamps them into this area, leaving room for the
        /// 40x45 marker and the text below it, and converts them to local coordinates. A miss also
        /// resets the shared rally, counts a miss and costs 5000 points.
        /// </summary>
        public void missedGalratec(int galratecX, int galratecY)
        {
            setRallyValue(0);
            statMisses++;

            missedXPoint.X = (int)MathHelper.Clamp(galratecX, worldRect.X + 5, worldRect.X + worldRect.Width - 45);
            missedXPoint.Y = (int)MathHelper.Clamp(galratecY, worldRect.Y + 5, worldRect.Y + worldRect.Height - 95);

            missedXPoint.X -= worldRect.X;
            missedXPoint.Y -= worldRect.Y;

            this.missedXFrame = 1;

            addScore(-5000, new Point(missedXPoint.X - 20, missedXPoint.Y + 50));

            MusicHandler.playSoundEffect("galratecbuzzer");
        }
        /// <summary>
        /// For frames 1..44 the X is drawn with an additive glow. For frames 45..65 both the
        /// destination and the source rectangles lose 3 pixels from the top and from the bottom per
        /// frame, which squashes the X toward its middle line. After 65 the marker is switched off
        /// here, in the draw pass.
        /// </summary>
        private void drawMissedX(SpriteBatch sb)
        {
            if (missedXFrame == 0)
                return;
            if (missedXFrame > 65)
            {
                missedXFrame = 0;
                return;
            }

            Color redish = new Color(255, 50, 50);
            Color glow = new Color(210, 15, 15);

            if (missedXFrame < 45)
            {
                sb.Draw(WorldSpriteHashtable.GetSprite("missedgalratecx"), new Rectangle(this.missedXPoint.X, this.missedXPoint.Y, 40, 45), redish);

                sb.End();
                sb.Begin(SpriteSortMode.BackToFront, BlendState.Additive);

                sb.Draw(WorldSpriteHashtable.GetSprite("missedgalratecxglow"), new Rectangle(this.missedXPoint.X - 15, this.missedXPoint.Y - 16, 70, 77), glow);

                sb.End();
                sb.Begin();
            }
            else
            {
                int vertScrunch = missedXFrame - 45;
                sb.Draw(WorldSpriteHashtable.GetSprite("missedgalratecx"), new Rectangle(this.missedXPoint.X, this.missedXPoint.Y + (this.missedXFrame - 45) * 3, 40, 45 - vertScrunch * 6), new Rectangle(0, vertScrunch * 3, 40, 45 - vertScrunch * 6), redish);
            }
        }
        /// <summary>
        /// Advances only while a marker is showing; drawMissedX turns it off after 65.
        /// </summary>
        private void updateMissedX()
        {
            if (missedXFrame == 0)
                return;

            missedXFrame++;
            // The flag is set directly, so the timer and rally are not touched here.
            // missedGalratec has already reset the rally to zero.
            if (missedXFrame == 50)
                this.shipGalratec = true;
        }

        public SpaceRendererControls getController()
        {
            return this.controller;
        }
        public bool shipOnLeftScreen()
        {
            return this.onLeft;
        }
        public Rectangle getRenderRect()
        {
            return worldRect;
        }

        /// <summary>
        /// The shield is forced off while dead, respawning, finished or at the start of the level,
        /// and when the battery is empty; otherwise it follows the mapped button each update.
        /// </summary>
        private void checkShieldActive()
        {
            if (shipState == SpaceRendererShipState.BLOWN_UP || shipState == SpaceRendererShipState.RESPAWNING || shipState == SpaceRendererShipState.FINISHED_LEVEL || FieldOfViewHandler.getStartingLevel())
            {
                shieldActive = false;
                return;
            }

            if (shieldBattery == 0)
            {
                shieldActive = false;
                return;
            }

            this.shieldActive = shieldButtonDown();
        }
        public bool getShieldActive()
        {
            return this.shieldActive;
        }
        /// <summary>
        /// The shield uses the trigger that matches the stick layout: left trigger for left-stick
        /// play, right for right-stick, either for the single-pad and second-player layouts. The
        /// CPU never shields.
        /// </summary>
        private bool shieldButtonDown()
        {
            switch (this.controller)
            {
                case SpaceRendererControls.P1_BOTH_TRIGGERS:
                    return ControllerHandler.players[0].getIsLTDown() || ControllerHandler.players[0].getIsRTDown();
                case SpaceRendererControls.P1_LEFT_STICK:
                    return ControllerHandler.players[0].getIsLTDown();
                case SpaceRendererControls.P1_RIGHT_STICK:
                    return ControllerHandler.players[0].getIsRTDown();
                case SpaceRendererControls.P2:
                    return ControllerHandler.players[1].getIsLTDown() || ControllerHandler.players[1].getIsRTDown();
            }
            return false;
        }
        /// <summary>
        /// For the first four active frames a 150x150 turn-on flash is drawn centred on the ship;
        /// after that the shield painter takes over.
        /// </summary>
        private void drawShield(SpriteBatch sb)
        {
            if (!this.getShieldActive())
                return;

            sb.End();
            sb.Begin(SpriteSortMode.BackToFront, BlendState.Additive);

            if (shieldTurnOnFrame > 0 && shieldTurnOnFrame < 5)
            {
                Texture2D shieldAppearSprite = WorldSpriteHashtable.GetSprite("shield-turnon");
                sb.Draw(shieldAppearSprite, new Rectangle(this.shipCenterPoint.X, this.shipCenterPoint.Y, 150, 150), null, new Color(235, 235, 235), 0, new Vector2(75, 75), SpriteEffects.None, 0);
            }
            else
                ShieldPainter.Draw(sb, this.shipCenterPoint);

            sb.End();
            sb.Begin();
        }
        /// <summary>
        /// Drains one unit per active update, floored at 0, so checkShieldActive turns the shield
        /// off on the next update once the battery is empty. The raise and lower sounds play only
        /// on the transitions.
        /// </summary>
        private void updateShield()
        {
            checkShieldActive();
            if (this.getShieldActive())
            {
                shieldTurnOnFrame++;
                shieldBattery -= 1;

                if (shieldBattery < 0)
                    shieldBattery = 0;

                if (shieldTurnOnFrame == 1)
                    ShieldPainter.shieldSoundRaise();
            }
            else if (shieldTurnOnFrame != 0)
            {
                ShieldPainter.shieldSoundLower();
                shieldTurnOnFrame = 0;
            }
        }

        /// <summary>
        /// A hit always rumbles unless the ship has no health or the level is finished. During a
        /// respawn, mercy or an active shield the hit does no damage. Otherwise one heart is lost,
        /// and losing the last one explodes the ship instead of starting mercy.
        /// </summary>
        public void damageShip()
        {
            if (currentHealth == 0 || shipState == SpaceRendererShipState.FINISHED_LEVEL)
                return;

            this.rumbleController(20, 0.6f);

            if (shipState == SpaceRendererShipState.RESPAWNING)
                return;

            if (this.afterHitMercyFrame > 0 || this.getShieldActive())
                return;

            // Cannot wrap below zero because zero health returned above.
            currentHealth -= 1;

            this.endHeartAnimFrame = 0;
            this.endHeartAnimType = SpaceRenderer.EndHeartAnimationType.HEART_LOSS;

            if (currentHealth == 0)
            {
                this.blowShipUp(false);
                return;
            }

            MusicHandler.playSoundEffect("shipdamage");

            damageOverlayFrame = 1;
            this.afterHitMercyFrame = 1;
        }
        /// <summary>
        /// Health is capped at 3, and the green gain animation plays only when a heart was really
        /// added. The shield still gains 65, up to 310, even at full health.
        /// </summary>
        public void addHealth()
        {
            currentHealth++;

            if (currentHealth > 3)
                currentHealth = 3;
            else
            {
                this.endHeartAnimFrame = 0;
                this.endHeartAnimType = SpaceRenderer.EndHeartAnimationType.HEART_GAIN;
            }

            shieldBattery += 65;
            if (shieldBattery > maxShieldBattery)
                shieldBattery = maxShieldBattery;
        }
        /// <summary>
        /// Each dot scores 1000 and blinks the counter; the sixth dot instead resets the count,
        /// grants a heart and scores 2000.
        /// </summary>
        public void addHealthDot()
        {
            healthDotFlashFrame = 1;
            healthDotCount++;
            if (healthDotCount >= maxHealthDots)
            {
                healthDotCount = 0;
                addHealth();
                addScore(2000, new Point(this.shipCenterPoint.X - 40, this.shipCenterPoint.Y - 80));
            }
            else
                addScore(1000, new Point(this.shipCenterPoint.X - 40, this.shipCenterPoint.Y - 80));
        }

        /// <summary>
        /// Kills the ship: health and dots are cleared, the death countdown starts, the shared
        /// rally resets and 5000 points are lost. A galratec-caused death gets a green explosion,
        /// any other an orange one. The raw galratec flag is left set, so the ship holds it again,
        /// with a fresh timer, once it is NORMAL again.
        /// </summary>
        private void blowShipUp(bool causedByGalratec)
        {
            currentHealth = 0;
            healthDotCount = 0;
            healthDotFlashFrame = 0;

            this.shipState = SpaceRendererShipState.BLOWN_UP;
            afterDeathRespawnFrame = 1;

            statDeaths++;
            setRallyValue(0);

            this.rumbleController(35, 1);

            MusicHandler.playSoundEffect("shipexplosion");
            MusicHandler.shipHasDied();
            if (this.shipGalratec)
                GalratecTimer.setWarningVolume(0);

            Color explosionColour;
            if (causedByGalratec)
                explosionColour = new Color(20, 180, 50);
            else
                explosionColour = new Color(210, 140, 30);

            int segmentIndex;
            Point ptInSeg;
            // The explosion is added to the segment under the ship, in that segment's coordinates,
            // so it scrolls with the level instead of staying fixed on screen.
            getSegmentAndPositionForPoint(this.shipCenterPoint, out segmentIndex, out ptInSeg);
            SpaceRendererSegment seg = this.segments[segmentIndex];

            seg.addObjectToSegment(new ShipExplosionRing(ptInSeg));
            seg.addObjectToSegment(new Explosion(ptInSeg, explosionColour, 120));

            // The distortion effect restarts at the point of the explosion.
            this.distortionMapHandler.reset(this.shipCenterPoint);
            addScore(-5000, new Point(this.shipCenterPoint.X - 60, this.shipCenterPoint.Y - 80));
        }
        /// <summary>
        /// Moves the ship back to the centre and starts the glow; control and health return only
        /// when the glow reaches frame 43.
        /// </summary>
        private void respawnAfterDeath()
        {
            this.shipCenterPoint.X = this.worldRect.Width / 2;
            this.shipCenterPoint.Y = this.worldRect.Height / 2;
            this.shipState = SpaceRendererShipState.RESPAWNING;

            startRespawnGlow();
        }
        /// <summary>
        /// Both motors run at the same intensity; the CPU controller has no pad, so nothing happens
        /// for it.
        /// </summary>
        public void rumbleController(int frames, float intensity)
        {
            switch (this.controller)
            {
                case SpaceRendererControls.P1_BOTH_TRIGGERS:
                case SpaceRendererControls.P1_LEFT_STICK:
                case SpaceRendererControls.P1_RIGHT_STICK:
                    ControllerHandler.players[0].rumbler.startRumble(frames, intensity, intensity);
                    break;
                case SpaceRendererControls.P2:
                    ControllerHandler.players[1].rumbler.startRumble(frames, intensity, intensity);
                    break;
            }
        }

        /// <summary>
        /// The shield bar is drawn only while charge remains, with its width equal to the battery
        /// in pixels, next to the trigger icon for this layout.
        /// </summary>
        private void drawHUD(SpriteBatch sb)
        {
            if (!hasHUD)
                return;

            this.drawHealthHearts(sb);

            if (this.shieldBattery != 0)
            {
                FieldOfViewHandler.drawScreenBackground(sb, new Rectangle(60, 60, this.shieldBattery, 12), new Color(60, 15, 140), new Color(116, 61, 220));
                Texture2D buttonSprite = null;
                switch (this.controller)
                {
                    case SpaceRendererControls.P1_BOTH_TRIGGERS:
                    case SpaceRendererControls.P1_LEFT_STICK:
                    case SpaceRendererControls.P2:
                        buttonSprite = WorldSpriteHashtable.GetSprite("button-lt");
                        break;
                    case SpaceRendererControls.P1_RIGHT_STICK:
                        buttonSprite = WorldSpriteHashtable.GetSprite("button-rt");
                        break;
                }
                if(buttonSprite != null)
                    sb.Draw(buttonSprite, new Rectangle(40, 40, 25, 35), Color.White);
            }

            // Dot flash: hidden for frames 1..6 and 14..20, shown for 7..13, 21 and 22, then
            // cleared after 22.
            if (healthDotFlashFrame > 22)
                healthDotFlashFrame = 0;
            bool hideDotsOnFlash = (healthDotFlashFrame != 0 && (healthDotFlashFrame % 14) < 7);
            Color digitColour = new Color(170, 190, 215);

            // The dot icon keeps showing during the flash unless the count is zero, that is, just
            // after six dots turned into a heart; the count digit itself always blinks.
            if(!hideDotsOnFlash || healthDotCount != 0)
                sb.Draw(WorldSpriteHashtable.GetSprite("healthdotindicator"), new Rectangle(340, 15, 34, 34), Color.White);
            if(!hideDotsOnFlash)
                DigitPainter.drawDigit(sb, new Point(400, 10), healthDotCount, digitColour);
            // The maximum of 6 is always shown to the right, with the two rotated edge strokes
            // drawn between the two digits.
            DigitPainter.drawDigit(sb, new Point(460, 10), maxHealthDots, digitColour);

            for(int i = 0; i < 2; i++)
                sb.Draw(WorldSpriteHashtable.GetSprite("digits/digit-edge"), new Rectangle(445 - i*5, 20 + i*18, 18, 5), null, digitColour, 1.8f, new Vector2(9, 2), SpriteEffects.None, 0);
            
            sb.End();
            sb.Begin(SpriteSortMode.BackToFront, BlendState.Additive);

            for(int i = 0; i < 2; i++)
                sb.Draw(WorldSpriteHashtable.GetSprite("digits/digit-edge-glow"), new Rectangle(445 - i*5, 20 + i*18, 28, 15), null, digitColour * 0.6f, 1.8f, new Vector2(12, 5), SpriteEffects.None, 0);
            
            if(!hideDotsOnFlash || healthDotCount != 0)
                sb.Draw(WorldSpriteHashtable.GetSprite("healthdotindicatorglow"), new Rectangle(330, 5, 52, 52), new Color(210, 15, 15));

            sb.End();
            sb.Begin();

            // Popups are drawn over the HUD; the score total is hidden once the level has
            // finished.
            this.drawScoreOverlays(sb);

            if (!FieldOfViewHandler.getLevelFinished())
            {
                sb.DrawString(FontHandler.smallText, "SCORE", new Vector2(20, 540), new Color(180, 235, 225));
                DigitPainter.drawNumber(sb, new Point(480, 530), score, digitColour);
            }
        }
        /// <summary>
        /// Draws one heart per remaining health point. Nothing is drawn at zero health, so the loss
        /// animation of the last heart never shows.
        /// </summary>
        private void drawHealthHearts(SpriteBatch sb)
        {
            if (this.currentHealth == 0)
                return;

            Color regularHeart, glowHeart;
            // Hearts turn orange for 69 frames after a hit and then blink; the blink covers frames
            // 1..6, 14..20 and so on until the counter clears after 96.
            if (damageOverlayFrame > 0 && damageOverlayFrame < 70)
            {
                regularHeart = new Color(245, 100, 50);
                glowHeart = new Color(130, 70, 15);
            }
            else
            {
                regularHeart = new Color(255, 50, 50);
                glowHeart = new Color(210, 15, 15);
            }

            if (damageOverlayFrame > 96)
                damageOverlayFrame = 0;

            bool hideHeartsOnFlash = damageOverlayFrame > 0 && (damageOverlayFrame % 14) < 7;

            for (byte h = 0; h < this.currentHealth; h++)
            {
                Color regularToDraw = regularHeart;
                // A newly gained heart is the last one; it blinks green on a 14-frame cycle
                // instead of following the hit blink, and the animation ends after frame 40.
                if (endHeartAnimType == SpaceRenderer.EndHeartAnimationType.HEART_GAIN && h == currentHealth - 1)
                {
                    if (endHeartAnimFrame > 40)
                        endHeartAnimType = SpaceRenderer.EndHeartAnimationType.NO_ANIMATION;
                    if ((endHeartAnimFrame % 14) >= 7)
                        continue;
                    regularToDraw = new Color(50, 245, 80);
                }
                else if (hideHeartsOnFlash)
                    continue;

                sb.Draw(WorldSpriteHashtable.GetSprite("healthheart2"), new Rectangle(60 + (h * 45), 15, 33, 33), regularToDraw);
            }
            
            // The lost heart sits one place past the remaining ones and collapses toward its
            // middle: each frame it loses 3 pixels from the top and from the bottom. The animation
            // ends after frame 15.
            if(endHeartAnimType == SpaceRenderer.EndHeartAnimationType.HEART_LOSS)
            {
                sb.Draw(WorldSpriteHashtable.GetSprite("healthheart2"), new Rectangle(60 + currentHealth*45, 15 + 3*endHeartAnimFrame, 33, 33 - 6*endHeartAnimFrame), new Rectangle(0, 3*endHeartAnimFrame, 33, 33 - 6*endHeartAnimFrame), regularHeart);
                if(endHeartAnimFrame > 15)
                    endHeartAnimType = SpaceRenderer.EndHeartAnimationType.NO_ANIMATION;
            }

            sb.End();
            sb.Begin(SpriteSortMode.BackToFront, BlendState.Additive);

            // The additive glow pass repeats the same skip rules so the glows match the hearts
            // drawn above.
            for (byte h = 0; h < this.currentHealth; h++)
            {
                Color glowToDraw = glowHeart;
                if (endHeartAnimType == SpaceRenderer.EndHeartAnimationType.HEART_GAIN && h == currentHealth - 1)
                {
                    if ((endHeartAnimFrame % 14) >= 7)
                        continue;
                    glowToDraw = new Color(15, 130, 40);
                }
                else if (hideHeartsOnFlash)
                    continue;

                sb.Draw(WorldSpriteHashtable.GetSprite("healthheartglow"), new Rectangle(52 + (h * 45), 8, 49, 49), glowToDraw);
            }

            sb.End();
            sb.Begin();
        }
        /// <summary>
        /// Red vignettes on both edges fade linearly over 40 frames after a hit, for example half
        /// strength at frame 20. The right one is the same sprite flipped, and both reach 20 pixels
        /// past the edge.
        /// </summary>
        private void drawDamageOverlay(SpriteBatch sb)
        {
            if (this.damageOverlayFrame == 0)
                return;

            float opacityMod = 1 - ((float)damageOverlayFrame / 40);
            if (opacityMod < 0)
                return;

            sb.Draw(WorldSpriteHashtable.GetSprite("impactoverlay"), new Rectangle(-20, 0, 155, this.worldRect.Height), new Color(255, 30, 30) * opacityMod);
            sb.Draw(WorldSpriteHashtable.GetSprite("impactoverlay"), new Rectangle(this.worldRect.Width - 155 + 20, 0, 155, this.worldRect.Height), null, new Color(255, 30, 30) * opacityMod, 0, Vector2.Zero, SpriteEffects.FlipHorizontally, 0);
        }
        /// <summary>
        /// Every frame counter that runs only while its effect is active is advanced here, once per
        /// update.
        /// </summary>
        private void updateHUDAndDamageOverlay()
        {
            if (damageOverlayFrame != 0)
                damageOverlayFrame++;
            if (healthDotFlashFrame != 0)
                healthDotFlashFrame++;
            if (endHeartAnimType != EndHeartAnimationType.NO_ANIMATION)
                endHeartAnimFrame++;
            this.updateScoreOverlays();
        }
        /// <summary>
        /// Opposite pushes, or a push when nothing is stored yet, add together; pushes in the same
        /// direction do not stack, and only the stronger one is kept. For example 3 then 5 gives 5,
        /// and a following -2 gives 3.
        /// </summary>
        public void setWindOffset(int offset)
        {
            if (Math.Sign(offset) != Math.Sign(windOffset))
                windOffset += offset;
            else if (Math.Abs(offset) > Math.Abs(windOffset))
                windOffset = offset;
        }
        /// <summary>
        /// Repeated calls within the 40-frame window are ignored, so the sound plays once per
        /// impact window.
        /// </summary>
        public void playSunImpact()
        {
            if (this.sunImpactFrame > 0)
                return;
            this.sunImpactFrame = 1;
            MusicHandler.playSoundEffect("sunimpact2");
        }
        private void updateSunImpact()
        {
            if (this.sunImpactFrame == 0)
                return;

            this.sunImpactFrame++;
            if (this.sunImpactFrame > 40)
                this.sunImpactFrame = 0;
        }
        /// <summary>
        /// Returns the pad this ship is mapped to, or null for the CPU.
        /// </summary>
        public ButtonHandler getControllerHandler()
        {
            switch (this.controller)
            {
                case SpaceRendererControls.P1_BOTH_TRIGGERS:
                case SpaceRendererControls.P1_LEFT_STICK:
                case SpaceRendererControls.P1_RIGHT_STICK:
                    return ControllerHandler.players[0];
                case SpaceRendererControls.P2:
                    return ControllerHandler.players[1];
            }
            return null;
        }

        /// <summary>
        /// Segments are appended in level order; their index times 620 is their position against
        /// the level scroll.
        /// </summary>
        public void addSegment(SpaceRendererSegment segment)
        {
            this.segments.Add(segment);
        }
        public void addObjectToSegmentIndex(SpaceRendererObject spaceObj, int segmentIndex)
        {
            this.segments[segmentIndex].addObjectToSegment(spaceObj);
        }
        /// <summary>
        /// Absolute objects are linked to this renderer with no segment and are updated and drawn
        /// every frame regardless of scroll.
        /// </summary>
        public void addAbsoluteObject(SpaceRendererAbsoluteObject spaceObj)
        {
            if(this.absoluteObjects == null)
                this.absoluteObjects = new List<SpaceRendererAbsoluteObject>();

            spaceObj.linkedRenderer = this;
            spaceObj.setLinkedSegment(null);
            this.absoluteObjects.Add(spaceObj);
        }

        /// <summary>
        /// Chooses the same two segments as drawOrUpdateSegments, so pre-drawn content matches what
        /// is drawn next.
        /// </summary>
        private void preDrawSegments(SpriteBatch sb)
        {
            int segmentIndex = FieldOfViewHandler.getLevelPixelScroll() / 620;
            
            //We need the segment this frame and the segment from the next frame independent on pixel scroll
            for(int i = segmentIndex; i < segmentIndex + 2; i++)
            {
                if (i < 0)
                    continue;
                if (i >= this.segments.Count)
                    break;
                this.segments[i].preDraw(sb);
            }
        }
        /// <summary>
        /// Segment i is placed at i*620 minus the scroll. For example, with a scroll of 1300,
        /// segment 2 starts at y = -80 and segment 3 at 540. Indices below zero are skipped and the
        /// loop stops at the end of the list, so the start and end of the level work.
        /// </summary>
        private void drawOrUpdateSegments(bool isUpdate, GameTime gameTime, SpriteBatch sb)
        {
            int segmentIndex = FieldOfViewHandler.getLevelPixelScroll() / 620;
            int offset = (FieldOfViewHandler.getLevelPixelScroll() % 620) * -1;

            //We need the segment this frame and the segment from the next frame independent on pixel scroll
            for(int i = segmentIndex; i < segmentIndex + 2; i++)
            {
                if (i < 0)
                    continue;
                if (i >= this.segments.Count)
                    break;

                if (isUpdate)
                    this.segments[i].Update(gameTime, offset);
                else
                    this.segments[i].Draw(sb, offset);
                offset += 620;
            }

            if (this.absoluteObjects != null)
            {
                for (int i = 0; i < this.absoluteObjects.Count; i++)
                {
                    if (!isUpdate)
                    {
                        //How to draw an object relative to a screen is abstracted to the implementation of the object itself
                        this.absoluteObjects[i].Draw(sb, this.absoluteObjects[i].getDrawPointInSegment());
                    }
                    else
                    {
                        //We need to get the intersection of the ship with this object before we update the object
                        Rectangle objectCollisionRect = this.absoluteObjects[i].getCollisionRectInSegment();
                        // The ship rectangle is in local coordinates, so each object's collision
                        // rectangle has to be in the same space; an empty intersection is passed
                        // as not colliding.
                        Rectangle intersection = Rectangle.Intersect(this.getShipCollisionRect(false), objectCollisionRect);
                        bool valid = !intersection.IsEmpty;
                        this.absoluteObjects[i].setIntersection(intersection);

                        //And also how they update
                        this.absoluteObjects[i].Update(gameTime, valid);
                    }
                }
            }
        }

        //Gets the segment index IN ABSOLUTE VALUES from segments and the position within the segment, 
        public void getSegmentAndPositionForPoint(Point spacePoint, out int segmentIndex, out Point pointInSegment)
        {
            //Funky to support one-segment objects
            segmentIndex = FieldOfViewHandler.getLevelPixelScroll() / 620;
            // Finds the visible segment containing the point by stepping down 620 pixels at a
            // time. With a scroll of 1300 and y = 600, the first bottom edge is 540, so it steps
            // once to index 3, and the point lies at y = 60 inside it. Points above the first
            // visible segment stay at its index with a negative y.
            int yOffset = (FieldOfViewHandler.getLevelPixelScroll() % 620) * -1;
            yOffset += 620;//Avoids int increments in the forloop
            while(yOffset < spacePoint.Y)
            {
                segmentIndex++;
                yOffset += 620;
            }

            yOffset -= 620;
            pointInSegment = new Point(spacePoint.X, spacePoint.Y - yOffset);
        }

        /// <summary>
        /// Scatters nine sparks 70..149 pixels away at a random whole-degree angle, each moving
        /// 1/25 of its offset inward per frame. The size is 7..24 and the alpha starts at 0.
        /// </summary>
        private void startRespawnGlow()
        {
            for(int i = 0; i < this.respawnSparks.Length; i++)
            {
                int sparkDistanceFromStart = StaticUtilities.getRNG().Next(70, 150);
                Vector2 sparkDir = new Vector2(sparkDistanceFromStart, 0);
                float angle = MathHelper.ToRadians(StaticUtilities.getRNG().Next(360));
                sparkDir = Vector2.Transform(sparkDir, Matrix.CreateRotationZ(angle));

                this.respawnSparks[i].offsetFromCenter = sparkDir;
                this.respawnSparks[i].travelPerFrame = sparkDir / (-25f);
                this.respawnSparks[i].sparkSize = StaticUtilities.getRNG().Next(7, 25);
                this.respawnSparks[i].alpha = 0;
            }
            this.respawnGlowFrame = 1;
        }
        /// <summary>
        /// Runs at glow frame 43. The ship returns to NORMAL, or to FINISHED_LEVEL if the level has
        /// ended or the ship lies in segment 0 or 1. Health is full, mercy starts, and
        /// damageOverlayFrame 77 makes the hearts blink without the red overlay.
        /// </summary>
        private void finalizeRespawn()
        {
            Point center;
            int index;
            getSegmentAndPositionForPoint(this.shipCenterPoint, out index, out center);

            if (FieldOfViewHandler.getLevelFinished() || index < 2)
            {
                FieldOfViewHandler.setLevelFinished();
                this.shipState = SpaceRendererShipState.FINISHED_LEVEL;
            }
            else
                this.shipState = SpaceRendererShipState.NORMAL;
            this.currentHealth = maxHealth;
            damageOverlayFrame = 77;

            this.afterHitMercyFrame = 1;

            resetGalratecTimer();
        }
        private void updateRespawnGlow()
        {
            if (respawnGlowFrame == 0)
                return;

            // Sparks move and fade in only during frames 1..24, ending at 1/25 of their start
            // distance; alpha gains 0.09 per frame and reaches 1 after 12 frames.
            if (respawnGlowFrame < 25)
                for (int i = 0; i < this.respawnSparks.Length; i++)
                {
                    this.respawnSparks[i].offsetFromCenter += this.respawnSparks[i].travelPerFrame;
                    this.respawnSparks[i].alpha += 0.09f;
                    if (this.respawnSparks[i].alpha > 1)
                        this.respawnSparks[i].alpha = 1;
                }

            respawnGlowFrame++;
            // Health and control come back partway through the glow, so the glow keeps fading over
            // the newly active ship until frame 75.
            if (respawnGlowFrame == 43)
                this.finalizeRespawn();

            if (respawnGlowFrame >= 75)
                respawnGlowFrame = 0;
        }
        /// <summary>
        /// Sparks are drawn only until the respawn finishes. The glow fades in by 1/8 per frame for
        /// frames 1..7, stays full to 50, then loses 0.04 per frame and reaches zero at 75.
        /// </summary>
        private void drawRespawnGlow(SpriteBatch sb)
        {
            if (respawnGlowFrame == 0)
                return;

            if (this.shipState == SpaceRendererShipState.RESPAWNING)
            {
                sb.End();
                sb.Begin(SpriteSortMode.BackToFront, BlendState.Additive);

                for (int i = 0; i < this.respawnSparks.Length; i++)
                {
                    sb.Draw(WorldSpriteHashtable.GetSprite("ship-respawndot"), new Rectangle((int)(this.shipCenterPoint.X + this.respawnSparks[i].offsetFromCenter.X), (int)(this.shipCenterPoint.Y + this.respawnSparks[i].offsetFromCenter.Y), this.respawnSparks[i].sparkSize, respawnSparks[i].sparkSize), null, new Color(220, 255, 220) * this.respawnSparks[i].alpha, 0, new Vector2(15, 15), SpriteEffects.None, 0);
                }

                sb.End();
                sb.Begin();
            }

            float alpha = 1;
            if (respawnGlowFrame < 8)
                alpha = 0.125f * respawnGlowFrame;
            else if (respawnGlowFrame > 50)
            {
                alpha = -0.04f * (respawnGlowFrame - 50) + 1;
                if (alpha < 0)
                    alpha = 0;
            }
            sb.Draw(WorldSpriteHashtable.GetSprite("ship-respawnglow"), new Rectangle(this.shipCenterPoint.X, this.shipCenterPoint.Y, 120, 90), null, new Color(230, 255, 240) * alpha, this.shipCurrentAngle, new Vector2(60, 45), SpriteEffects.None, 0);
        }
        /// <summary>
        /// Starts at the replacement index, which holds the oldest popup, so newer popups draw over
        /// older ones. Each popup fades out over frames 66..75.
        /// </summary>
        private void drawScoreOverlays(SpriteBatch sb)
        {
            for(int i = 0; i < scoreOverlays.Length; i++)
            {
                //Draw oldest first -> mod chain
                int scoreIndex = (i + this.scoreOverlayReplacementIndex) % scoreOverlays.Length;

                if (this.scoreOverlays[scoreIndex].frame != 0)
                {
                    float opacity = 1;
                    if (scoreOverlays[scoreIndex].frame > 65)
                        opacity = 1 - (((float)scoreOverlays[scoreIndex].frame - 65) / 10);

                    sb.End();
                    sb.Begin(SpriteSortMode.BackToFront, BlendState.Additive);

                    sb.Draw(WorldSpriteHashtable.GetSprite("bullethellglow"), new Rectangle((int)scoreOverlays[scoreIndex].position.X - 25, (int)scoreOverlays[scoreIndex].position.Y - 5, scoreOverlays[scoreIndex].width + 50, 45), new Color(20, 70, 45) * opacity);

                    sb.End();
                    sb.Begin();

                    sb.DrawString(FontHandler.smallText, scoreOverlays[scoreIndex].text, scoreOverlays[scoreIndex].position, new Color(180, 235, 225) * opacity);
                }
            }
        }
        /// <summary>
        /// Each popup lives 75 frames and then its slot is marked empty.
        /// </summary>
        private void updateScoreOverlays()
        {
            for(int i = 0; i < scoreOverlays.Length; i++)
            {
                if (this.scoreOverlays[i].frame != 0)
                {
                    this.scoreOverlays[i].frame++;
                    if(this.scoreOverlays[i].frame > 75)
                        this.scoreOverlays[i].frame = 0;
                }
            }
        }
        /// <summary>
        /// Ignored for the CPU. A loss larger than the score floors it at zero (3000 minus 5000
        /// gives 0), but the popup still shows the full change. The text is measured and clamped
        /// inside the area, and the oldest slot is overwritten.
        /// </summary>
        public void addScore(int scoreChange, Point position)
        {
            if (this.controller == SpaceRendererControls.CPU)
                return;

            if (scoreChange < 0 && scoreChange * -1 > score)
                this.score = 0;
            else
                this.score += scoreChange;

            scoreOverlays[this.scoreOverlayReplacementIndex].frame = 1;
            scoreOverlays[this.scoreOverlayReplacementIndex].text = scoreChange.ToString();

            Vector2 measure = FontHandler.smallText.MeasureString(scoreOverlays[this.scoreOverlayReplacementIndex].text);
            scoreOverlays[this.scoreOverlayReplacementIndex].width = (int)measure.X;

            int drawX = (int)MathHelper.Clamp(position.X, 0, this.worldRect.Width - measure.X);
            int drawY = (int)MathHelper.Clamp(position.Y, 0, this.worldRect.Height - measure.Y);
            scoreOverlays[this.scoreOverlayReplacementIndex].position = new Vector2(drawX, drawY);
            this.scoreOverlayReplacementIndex = (this.scoreOverlayReplacementIndex + 1) % scoreOverlays.Length;
        }

        /// <summary>
        /// Zero hides the label; resetForControllerLabel starts it at 1 and it ends after 120.
        /// </summary>
        public int controllerLabelFrame;
        /// <summary>
        /// Positive while the ship flies in from below: updateShipPosition then pushes it up at
        /// this speed without clamping. It becomes -1 when the fly-in ends.
        /// </summary>
        private float controllerInitialShipMovement;
        /// <summary>
        /// Names who controls this side, or shows the player icon in two-player games; the label
        /// fades over frames 101..120 at 0.05 per frame.
        /// </summary>
        private void drawControllerLabel(SpriteBatch sb)
        {
            if (this.controllerLabelFrame == 0)
                return;

            float opacityMod = 1;
            if (this.controllerLabelFrame > 100)
            {
                opacityMod = 1 - (controllerLabelFrame - 100) * 0.05f;
                if (opacityMod < 0)
                    opacityMod = 0;
            }

            Color shade1 = new Color(10, 10, 10) * opacityMod;
            Color shade2 = new Color(30, 30, 30) * opacityMod;
            Color nameTextColour = new Color(180, 235, 225) * opacityMod;

            switch (this.controller)
            {
                case SpaceRendererControls.P1_BOTH_TRIGGERS:
                    if (FieldOfViewHandler.isTwoPlayer())
                    {
                        FieldOfViewHandler.drawScreenBackground(sb, new Rectangle(40, 130, worldRect.Width - 80, 200), shade1, shade2);
                        PlayerTwoJoin.DrawIconForPlayer(sb, 0, new Point((worldRect.Width / 2) - 30, 135), opacityMod);
                    }
                    else
                    {
                        FieldOfViewHandler.drawScreenBackground(sb, new Rectangle(40, 130, worldRect.Width - 80, 50), shade1, shade2);
                        sb.DrawString(FontHandler.bigText, "YOU", new Vector2(controllerLabelGetMidPt("YOU"), 135), nameTextColour);
                    }
                    break;
                case SpaceRendererControls.CPU:
                    FieldOfViewHandler.drawScreenBackground(sb, new Rectangle(40, 130, worldRect.Width - 80, 50), shade1, shade2);
                    sb.DrawString(FontHandler.bigText, "COMPUTER", new Vector2(controllerLabelGetMidPt("COMPUTER"), 135), nameTextColour);
                    break;
                case SpaceRendererControls.P1_LEFT_STICK:
                    FieldOfViewHandler.drawScreenBackground(sb, new Rectangle(40, 130, worldRect.Width - 80, 50), shade1, shade2);
                    sb.DrawString(FontHandler.bigText, "LEFT STICK", new Vector2(controllerLabelGetMidPt("LEFT STICK"), 135), nameTextColour);
                    break;
                case SpaceRendererControls.P1_RIGHT_STICK:
                    FieldOfViewHandler.drawScreenBackground(sb, new Rectangle(40, 130, worldRect.Width - 80, 50), shade1, shade2);
                    sb.DrawString(FontHandler.bigText, "RIGHT STICK", new Vector2(controllerLabelGetMidPt("RIGHT STICK"), 135), nameTextColour);
                    break;
                case SpaceRendererControls.P2:
                    FieldOfViewHandler.drawScreenBackground(sb, new Rectangle(40, 130, worldRect.Width - 80, 200), shade1, shade2);
                    PlayerTwoJoin.DrawIconForPlayer(sb, 1, new Point((worldRect.Width / 2) - 30, 135), opacityMod);
                    break;
            }
        }
        /// <summary>
        /// X that centres the given text in big type across the area's width.
        /// </summary>
        private int controllerLabelGetMidPt(string str)
        {
            Vector2 measure = FontHandler.bigText.MeasureString(str);
            return (int)((worldRect.Width - measure.X) / 2);
        }
        private void updateControllerLabel()
        {
            if (controllerLabelFrame == 0)
                return;

            // The fly-in speed is the distance below centre divided by 100, capped at 1. For
            // example 250 pixels gives 1 and 30 gives 0.3; under 10 pixels it becomes -1, which
            // ends the fly-in and restores normal control and clamping.
            if (this.controllerInitialShipMovement > 0)
            {
                this.controllerInitialShipMovement = (this.shipCenterPoint.Y - (worldRect.Height / 2)) / 100f;
                if (this.controllerInitialShipMovement > 1)
                    this.controllerInitialShipMovement = 1;
                else if (this.controllerInitialShipMovement < 0.1f)
                    this.controllerInitialShipMovement = -1;
            }

            controllerLabelFrame++;
            if (controllerLabelFrame > 120)
                controllerLabelFrame = 0;
        }
        /// <summary>
        /// Starts the label and the fly-in together: the ship is put at y = 800 and pushed up at
        /// full speed until it nears the centre.
        /// </summary>
        public void resetForControllerLabel()
        {
            this.controllerLabelFrame = 1;
            this.shipCenterPoint.Y = 800;
            this.controllerInitialShipMovement = 1;
        }

        /// <summary>
        /// Deaths are counted in blowShipUp and misses in missedGalratec; both start at zero in the
        /// constructor.
        /// </summary>
        public int statDeaths;
        public int statMisses;
    }
}
