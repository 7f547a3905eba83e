/*
 * Animates a looping sky: Update steps a four-stage colour cycle, moves three clouds down the
 * screen and moves a sun and a moon along arcs. Draw and drawAtop then render whatever state
 * Update left. The cycle position is the pair currentTransition and currentTransitionFrame. Each
 * stage fades toward the next entry of skyColours, then holds for that new entry's waitLength
 * updates. Stars and the moon follow the fades into and out of stage 2, and the sun and moon arcs
 * restart once per cycle. Draw switches the caller's SpriteBatch between additive and default
 * blending, so it must be called between Begin and End, and it leaves the batch begun.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SpaceTennis.Misc;

namespace SpaceTennis.LevelBackgrounds {
    public class DayNightBackground : BackgroundRenderer {

        /// <summary>
        /// One stage of the cycle: the tints for the sky fill, the lower gradient and the clouds;
        /// how far the fade to the next stage moves per update; and how many updates to hold once
        /// this stage is reached.
        /// </summary>
        private struct SkyTransition {
            public Color colourLight, colourDark, colourCloud;
            public float transitionPerFrame;
            public int waitLength;

            public SkyTransition(Color colour1, Color colour2, Color cloudColour, float transitionPerFrame, int waitLength) {
                this.colourLight = colour1; this.colourDark = colour2;
                this.colourCloud = cloudColour;
                this.transitionPerFrame = transitionPerFrame;
                this.waitLength = waitLength;
            }
        }

        /// <summary>
        /// Stages run in index order and wrap from 3 to 0. Stages 0 and 2 hold for about 1200
        /// updates once reached, and stages 1 and 3 hold for a single update. A step of 1/250 makes
        /// a fade last about 250 updates.
        /// </summary>
        private static SkyTransition[] skyColours = new SkyTransition[] { 
            new SkyTransition(new Color(80,151,180), Color.White * 0.4f, new Color(230,230,240),    1f/250, 1200),
            new SkyTransition(new Color(151,97,37),  new Color(245,139,18), new Color(250,145,25),  1f/230, 0),
            new SkyTransition(new Color(10,10,20),   new Color(40,20,60),   new Color(60,40,90),    1f/250, 1200),
            new SkyTransition(new Color(148,144,171),new Color(212,137,98), new Color(200,200,210), 1f/230, 0)
        };

        /// <summary>
        /// Index of the stage being faded from; Draw blends it with the following index.
        /// </summary>
        private int currentTransition;
        /// <summary>
        /// Fade progress from 0 toward 1. It stays 0 during a hold, so a held stage is drawn in its
        /// own colours only.
        /// </summary>
        private float currentTransitionFrame;
        private int waitingFrame;
        /// <summary>
        /// isWaiting starts false, so a new background begins fading at once. isPreview only
        /// suppresses drawAtop.
        /// </summary>
        private bool isWaiting, isPreview;
        /// <summary>
        /// Latch so the sun arc restarts once per pass through stage 2 and not on every update.
        /// </summary>
        private bool doneResetSun;
        /// <summary>
        /// Sun angle in radians and its step per update; updateSunOrMoonVector switches the step
        /// between 0.01 and 0.0006.
        /// </summary>
        private float sunRotation, sunRotationDelta = 0.01f;
        private Point sunPt;
        private bool doneResetMoon;
        private float moonRotation, moonRotationDelta = 0.01f;
        private Point moonPt;

        private DayNightCloud[] clouds;

        /// <summary>
        /// isOnLeft picks the starting stage: 2, which has the darkest tints, or 0.
        /// </summary>
        public DayNightBackground(bool isOnLeft, bool isPreview) {
            currentTransitionFrame = 0;
            if (isOnLeft) {
                currentTransition = 2;
            }
            else {
                currentTransition = 0;
            }
            InitClouds();
            this.isPreview = isPreview;
        }

        public override void Update(GameTime gameTime) {
            updateSunMoonCenterPt();

            // Clouds fall 2.3 pixels per update. A cloud whose centre plus minimumY, less 50,
            // passes 600 is reset to a random X in 0..529. Its Y is set above the top by maximumY
            // plus 40 to 139 pixels, so it enters again from off screen.
            for (int i = 0; i < clouds.Length; i++) {
                clouds[i].cloudCenter.Y += 2.3f;
                if (clouds[i].cloudCenter.Y + clouds[i].minimumY - 50 > 600) {
                    clouds[i].resetCloud();
                    clouds[i].cloudCenter.X = StaticUtilities.getRNG().Next(530);
                    clouds[i].cloudCenter.Y = -clouds[i].maximumY - 40 - StaticUtilities.getRNG().Next(100);
                }
            }

            // During a hold, updates are counted until waitLength is exceeded; for example,
            // waitLength 0 ends the hold on the next update.
            if (isWaiting) {
                waitingFrame++;
                if (waitingFrame > skyColours[currentTransition].waitLength) {
                    isWaiting = false;
                }
            }
            else {
                // When progress reaches 1, it snaps to 0 and the next stage becomes current. Draw
                // was already showing that stage's colours at progress 1, so the colour does not
                // jump.
                currentTransitionFrame += skyColours[currentTransition].transitionPerFrame;
                if (currentTransitionFrame >= 1) {
                    currentTransitionFrame = 0;
                    currentTransition = (currentTransition + 1) % skyColours.Length;
                    waitingFrame = 0;
                    isWaiting = true;
                }
            }
        }

        /// <summary>
        /// Puts the sun or moon back at angle 0, which is drawn at (-335, 750), left of and below
        /// the screen, with the fast step. It also sets the latch so the restart is not repeated
        /// within the same stage.
        /// </summary>
        private void resetSunMoon(bool isMoon) {
            //sometimes it takes a few gameplay frames for Update() to be called in a 60fps menu frame, so since the nighttime
            //is so short using a frame counter alone fails to capture the inbetween frames sometimes
            if (isMoon) {
                doneResetMoon = true;
                moonRotation = 0;
                moonRotationDelta = 0.01f;
            }
            else {
                doneResetSun = true;
                sunRotation = 0;
                sunRotationDelta = 0.01f;
            }
        }

        private void updateSunMoonCenterPt() {
            // The sun restarts just after the fade out of stage 2 begins, and the moon just after
            // the fade out of stage 0 begins. Progress only passes 0.05 while fading, because it
            // is 0 throughout a hold.
            if (!doneResetSun && currentTransition == 2 && currentTransitionFrame > 0.05f) {
                resetSunMoon(false);
            }
            else if (!doneResetMoon && currentTransition == 0 && currentTransitionFrame > 0.05f) {
                resetSunMoon(true);
            }

            // Clearing a latch once its stage has moved on lets that restart happen again on the
            // next cycle.
            if (doneResetSun && currentTransition != 2) {
                doneResetSun = false;
            }
            if (doneResetMoon && currentTransition != 0) {
                doneResetMoon = false;
            }

            // Angles advance before the new point is computed, using the step chosen on the
            // previous update.
            sunRotation += sunRotationDelta;
            moonRotation += moonRotationDelta;
            updateSunOrMoonVector(ref sunRotation, ref sunRotationDelta, ref sunPt);
            updateSunOrMoonVector(ref moonRotation, ref moonRotationDelta, ref moonPt);
        }

        /// <summary>
        /// Turns the point (-600, 0) about the origin by the angle and shifts it by (265, 750),
        /// which gives an arc of radius 600 centred below the screen. The turned X picks the step:
        /// 0.01 at or above 335, 0.0006 from -345 up to 335, and below -345 the step is left
        /// unchanged. For example, angle π/2 turns the point to (0, -600), which is drawn at (265,
        /// 150). The slow span runs from about 0.96 to 2.16 radians, which is roughly 2000 updates.
        /// </summary>
        private void updateSunOrMoonVector(ref float sunMoonRotation, ref float sunMoonRotationDelta, ref Point sunMoonPt) {
            Vector2 rotatedPt = Vector2.Transform(new Vector2(-600, 0), Matrix.CreateRotationZ(sunMoonRotation));
            //turn prevents sun/moon from going out of view of the screen
            int turn = 265;
            if (rotatedPt.X >= turn + 70) {
                sunMoonRotationDelta = 0.01f;
            }
            else if (rotatedPt.X >= -turn - 80) {
                sunMoonRotationDelta = 0.0006f;
            }
            sunMoonPt = new Point((int)rotatedPt.X + turn, (int)rotatedPt.Y + 750);
        }

        /// <summary>
        /// Creates three clouds at random X, stacked 180 pixels apart with up to 70 pixels of
        /// jitter either way, so the first frame already shows cloud.
        /// </summary>
        private void InitClouds() {
            clouds = new DayNightCloud[3];
            for (int i = 0; i < clouds.Length; i++) {
                clouds[i] = new DayNightCloud();
                clouds[i].cloudCenter.X = StaticUtilities.getRNG().Next(530);
                clouds[i].cloudCenter.Y = StaticUtilities.getRNG().Next(-70, 70) + i * 180;
            }
        }

        public override void Draw(SpriteBatch sb) {
            // Each tint blends the current stage's colour toward the next stage's colour by the
            // fade progress.
            int nextTransition = (currentTransition + 1) % skyColours.Length;
            Color bgColour = StaticUtilities.colourInterpolation(skyColours[currentTransition].colourLight, skyColours[nextTransition].colourLight, currentTransitionFrame);
            Color gradientColour = StaticUtilities.colourInterpolation(skyColours[currentTransition].colourDark, skyColours[nextTransition].colourDark, currentTransitionFrame);
            sb.Draw(WorldSpriteHashtable.GetSprite("whitepixel"), new Rectangle(0, 0, 600, 700), bgColour);
            sb.Draw(WorldSpriteHashtable.GetSprite("background/sky-gradient"), new Rectangle(0, 269, 530, 331), gradientColour);
            
            // Stars fade in during the fade from stage 1 to 2 and fade out during the fade from 2
            // to 3. They stay fully visible while stage 2 is held, because progress is 0 then.
            float starAlpha = 0.0f;
            if (currentTransition == 1) {
                starAlpha = currentTransitionFrame;
            }
            else if (currentTransition == 2) {
                starAlpha = 1.0f - currentTransitionFrame;
            }
            // Below 0.01 the star pass is skipped, along with its two batch restarts. The
            // starfield needs additive blending, so the batch is restarted in that mode and then
            // back in default mode for the moon.
            if (starAlpha > 0.01f) {
                sb.End();
                sb.Begin(SpriteSortMode.BackToFront, BlendState.Additive);
                sb.Draw(WorldSpriteHashtable.GetSprite("background/space-starfield"), new Rectangle(0, 0, 530, 630), Color.White * starAlpha * 0.9f);
                sb.End();
                sb.Begin();

                sb.Draw(WorldSpriteHashtable.GetSprite("background/sky-moon"), new Rectangle(moonPt.X, moonPt.Y, 65, 65), null, Color.White * starAlpha, 0f, new Vector2(32, 32), SpriteEffects.None, 0f);
            }
            // The sun and the glow around the moon are drawn additively. The glow is scaled by
            // starAlpha, so it vanishes whenever the moon is not drawn.
            sb.End();
            sb.Begin(SpriteSortMode.BackToFront, BlendState.Additive);
            sb.Draw(WorldSpriteHashtable.GetSprite("background/sky-sun"), new Rectangle(sunPt.X, sunPt.Y, 612, 603), null, new Color(150, 150, 140), 0f, new Vector2(306, 301), SpriteEffects.None, 0f);
            sb.Draw(WorldSpriteHashtable.GetSprite("bullethellglow"), new Rectangle(moonPt.X, moonPt.Y, 200, 200), null, new Color(130,130, 140) * starAlpha, 0f, new Vector2(47, 47), SpriteEffects.None, 0f);
            sb.End();
            sb.Begin();

            // Clouds use the same blend of tints as the sky, and drawAtop repeats that blend so
            // both cloud layers match.
            Color cloudColour = StaticUtilities.colourInterpolation(skyColours[currentTransition].colourCloud, skyColours[nextTransition].colourCloud, currentTransitionFrame);
            for (int i = 0; i < clouds.Length; i++) {
                clouds[i].Draw(sb, cloudColour);
            }
        }

        /// <summary>
        /// Draws the clouds' upper layer; preview backgrounds skip it.
        /// </summary>
        public override void drawAtop(SpriteBatch sb) {
            if (isPreview) return;
            int nextTransition = (currentTransition + 1) % skyColours.Length;
            Color cloudColour = StaticUtilities.colourInterpolation(skyColours[currentTransition].colourCloud, skyColours[nextTransition].colourCloud, currentTransitionFrame);
            for (int i = 0; i < clouds.Length; i++) {
                clouds[i].drawAtop(sb, cloudColour);
            }
        }

        /// <summary>
        /// 0 for lens flare 1, 1 for lens flare 2, 2 for glow, else for whitesquare
        /// </summary>
        private void drawFlare(SpriteBatch sb, int flareType, Vector2 sunDistance, float sunDistanceCoefficient, int sizeX, int sizeY, Color colour) {
            Texture2D tex;
            Vector2 vect;
            switch (flareType) {
                case 0: tex = WorldSpriteHashtable.GetSprite("background/sky-lensflare1"); vect = new Vector2(64, 64); break;
                case 1: tex = WorldSpriteHashtable.GetSprite("background/sky-lensflare2"); vect = new Vector2(56, 56); break;
                case 2: tex = WorldSpriteHashtable.GetSprite("bullethellglow"); vect = new Vector2(47, 47); break;
                default: tex = WorldSpriteHashtable.GetSprite("shield-whitesquare"); vect = new Vector2(60, 60); break;
            }
            // The offset is scaled and placed relative to (265, 300); for example, (100, -40) with
            // coefficient 0.5 lands at (315, 280). Each texture case supplies its own origin, and
            // the sizeX by sizeY rectangle is placed around that origin.
            sunDistance *= sunDistanceCoefficient;
            Point p = new Point(265 + (int)sunDistance.X, 300 + (int)sunDistance.Y);

            sb.Draw(tex, new Rectangle(p.X, p.Y, sizeX, sizeY), null, colour, 0f, vect, SpriteEffects.None, 0f);
        }

    }
}
