/*
 * Draws a circular countdown gauge. A coloured pie whose sweep follows an angle is rendered into a
 * small off-screen target, then drawn through the CircleCutout effect over a shadow, with an
 * A-button prompt above it. Initialize must run first to create the target, effect and sound.
 * changePieAngle marks the pie dirty, and preDraw redraws it only then; preDraw switches render
 * targets, so it runs outside the main SpriteBatch pass. The warning sound is controlled
 * separately through setWarningVolume.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SpaceTennis.Misc;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Audio;

namespace SpaceTennis.FieldOfView
{
    public static class GalratecTimer
    {
        /// <summary>
        /// Render-target size in pixels; the effect's pixelSize is derived from the width.
        /// </summary>
        private static int timerWidth = 100;
        private static int timerHeight = 100;

        /// <summary>
        /// Filled sweep in degrees, from 0 to 360. The flag starts true so that the first preDraw
        /// fills the target.
        /// </summary>
        private static int pieAngle = 10;
        private static bool pieAngleChanged = true;

        private static RenderTarget2D timerRenderTarget;
        private static Effect circleCutoutEffect;
        private static Color[] pieData;
        private static SoundEffect timerWarning;
        private static SoundEffectInstance timerWarningInst;

        public static void Initialize(GraphicsDevice graphics, ContentManager contentMan)
        {
            timerRenderTarget = new RenderTarget2D(graphics, timerWidth, timerHeight);
            pieData = new Color[timerWidth * timerHeight];
            circleCutoutEffect = contentMan.Load<Effect>("CircleCutout");
            // Effect parameters never change afterwards, so they are set once here; the centre is
            // given as the fraction (0.5, 0.5) of the target.
            circleCutoutEffect.Parameters["circleCentrePoint"].SetValue(new Vector2(0.5f, 0.5f));
            circleCutoutEffect.Parameters["pixelSize"].SetValue(1.0f / timerWidth);
            circleCutoutEffect.Parameters["innerCircleRadius"].SetValue(0.35f);
            circleCutoutEffect.Parameters["outerCircleRadius"].SetValue(0.45f);

            timerWarning = contentMan.Load<SoundEffect>("audio/galratectimerwarning");
            // A single instance is kept so that setWarningVolume starts, stops and adjusts the
            // same sound.
            timerWarningInst = timerWarning.CreateInstance();
        }

        public static void changePieAngle(int angle)
        {
            pieAngle = angle;
            pieAngleChanged = true;
        }


        public static void preDraw(SpriteBatch sb)
        {
            if (!pieAngleChanged)
                return;
            // A 50x50 square whose top-left corner is the target's centre. Rotating it about that
            // corner covers a 90-degree wedge around the middle.
            Rectangle squareRect = new Rectangle(timerWidth / 2, timerHeight / 2, timerWidth / 2, timerHeight / 2);
            Color blankColour = new Color(120, 120, 130);
            Color drawColour;
            // The colour fades from red to yellow over the first 180 degrees and from yellow to
            // green over the rest. For 270 degrees the fraction is (270 - 180) / 180 = 0.5 between
            // yellow and green.
            if (pieAngle > 180)
                drawColour = StaticUtilities.colourInterpolation(new Color(220, 200, 10), new Color(10, 200, 20), (pieAngle - 180) / 180f);
            else
                drawColour = StaticUtilities.colourInterpolation(new Color(255, 10, 10), new Color(220, 200, 10), pieAngle / 180f);
            
            sb.GraphicsDevice.SetRenderTarget(timerRenderTarget);
            sb.GraphicsDevice.Clear(blankColour);
            sb.Begin();

            // Each quarter adds a rotated square that ends at the current angle, so the pie sweeps
            // counter-clockwise from straight up. For 135 degrees: quarter 0 draws at -180 and
            // covers the top-left wedge; quarter 1 draws at -225 and covers -225 to -135; quarter
            // 2 stops because 135 <= 180.
            for (int quarter = 0; quarter <= 3; quarter++)
            {
                int quarterStart = quarter * 90;
                if (pieAngle <= quarterStart)
                    break;

                drawSquare(sb, squareRect, drawColour, MathHelper.ToRadians(-90 - Math.Min(pieAngle, quarterStart + 90)));

                // Below 90 degrees the first square overhangs past the start line. The grey square
                // at -90 covers the top-right quarter and trims that overhang. Later squares only
                // overlap colour already drawn, and they come after this one, so quarter 3 can
                // repaint the top-right.
                if (quarter == 0)
                    drawSquare(sb, squareRect, blankColour, MathHelper.ToRadians(-90));
            }
            
            sb.End();
            
            // Switches back to the back buffer so later drawing reaches the screen.
            sb.GraphicsDevice.SetRenderTarget(null);
            pieAngleChanged = false;
        }

        private static void drawSquare(SpriteBatch sb, Rectangle squareRect, Color tint, float rotation)
        {
            sb.Draw(WorldSpriteHashtable.GetSprite("whitepixel"), squareRect, null, tint,
                                    rotation, Vector2.Zero, SpriteEffects.None, 0
                                    );
        }
            

        /// <summary>
        /// Expects a SpriteBatch the caller has already begun. It ends that batch twice to switch
        /// the effect on and off, and returns with a batch begun on default settings, not the
        /// caller's.
        /// </summary>
        public static void Draw(SpriteBatch sb, Rectangle drawRect)
        {
            sb.Draw(WorldSpriteHashtable.GetSprite("galratectimershadow"), 
                new Rectangle(drawRect.X + drawRect.Width / 2, drawRect.Y + drawRect.Height / 2, 129, 129), null, 
                Color.White * 0.4f, 0.0f, new Vector2(60, 60), SpriteEffects.None, 0.0f
            );

            sb.End();



            sb.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, circleCutoutEffect);

            sb.Draw(timerRenderTarget, drawRect, Color.White);
            
            sb.End();
            
            sb.Begin();
            sb.Draw(WorldSpriteHashtable.GetSprite("button-a"),
                new Rectangle(drawRect.X + drawRect.Width / 2 - 20, drawRect.Y - 25, 40, 40), Color.White);
        }

        public static void setWarningVolume(float vol)
        {
            // Zero stops the sound. Any other value starts the sound if it is not already playing,
            // then sets its volume.
            if (vol == 0.0f)
            {
                timerWarningInst.Stop();
                return;
            }
            if (timerWarningInst.State != SoundState.Playing)
            {
                timerWarningInst.Play();
            }
            timerWarningInst.Volume = vol;
        }
    }
}
