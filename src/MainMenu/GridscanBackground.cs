using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace SpaceTennis.MainMenu
{
    #region Gridscan Background Handler
    /// <summary>
    /// Handles the blue grid background used in the menu.
    /// </summary>
    public static class GridscanBackground
    {
        #region Variables and Properties
        /// <summary>
        /// Opacity of the background.
        /// </summary>
        private static float alpha;

        /// <summary>
        /// Used with the transparency effect which shows and hides the background.
        /// </summary>
        private static float alphaDelta;

        /// <summary>
        /// Used with the transparency effect which shows and hides the background.
        /// Variable is set to true once fading is done (i.e. alpha is 0 or 1).
        /// </summary>
        public static bool fadeDone;

        /// <summary>
        /// Blue background texture.
        /// </summary>
        private static Texture2D backgroundTex;

        /// <summary>
        /// Gridscan effect across the screen.
        /// </summary>
        private static Effect bgScanEffect;

        /// <summary>
        /// Scanline effect's position on the y-axis.
        /// </summary>
        private static float bgScanPosition;
        #endregion

        #region Methods
        /// <summary>
        /// Sets the menu background to a desired texture.
        /// </summary>
        /// <param name="background">Name of the sprite in WorldSpriteHashtable_Load.</param>
        public static void setBackground(string background)
        {
            backgroundTex = WorldSpriteHashtable.GetSprite(background);
        }
        
        /// <summary>
        /// Resets the background ready for the fading effect.
        /// </summary>
        /// <param name="fadeIn">If true, menu is fading in from black. If false, fading out into black.</param>
        public static void resetWithFade(bool fadeIn)
        {
            // Clearing fadeDone first is what makes Update run the fade; callers wait on this
            // flag.
            fadeDone = false;
            if (fadeIn)
            {
                // Fading in also restarts the scanline from its start point above the screen.
                bgScanPosition = -0.55f;
                alpha = 0;
                // Fade-in uses +0.02 a frame and ends past 1.6, which is about 80 frames; alpha is
                // clamped to 1 when drawn, so the last part holds at full opacity. Fade-out uses
                // -0.05 and takes about 20 frames.
                alphaDelta = 0.02f;
            }
            else
            {
                alpha = 1;
                alphaDelta = -0.05f;
            }
        }

        /// <summary>
        /// Resets the background.
        /// </summary>
        public static void reset()
        {
            // Shows the background at once with no fade.
            fadeDone = true;
            alpha = 1;
        }

        /// <summary>
        /// Load effect files and other essential files for the grid scan background,
        /// using the main menu's content manager.
        /// </summary>
        /// <param name="contentMan">Content Manager.</param>
        public static void Initialize(ContentManager contentMan)
        {
            bgScanEffect = contentMan.Load<Effect>(@"mainmenu/MaskWithOffset");
        }

        /// <summary>
        /// Updates the scanline effect and fading process.
        /// </summary>
        public static void Update()
        {
            // The scan moves 0.0025 a frame, so going from -0.55 to 1 takes about 620 frames
            // before it wraps.
            bgScanPosition += 0.0025f;

            if (bgScanPosition > 1)
                bgScanPosition = -0.55f;

            if (!fadeDone)
            {
                alpha += alphaDelta;

                // The fade-in stops past 1.6, beyond full opacity, so the grid stays fully visible
                // for a moment before callers move on.
                if (alphaDelta > 0 && alpha > 1.6f)
                {
                    fadeDone = true;
                    alphaDelta = 1;
                }
                else if (alphaDelta < 0 && alpha < 0)
                {
                    fadeDone = true;
                    alphaDelta = 0;
                }
            }

        }

        /// <summary>
        /// Draws the background to the screen.
        /// </summary>
        /// <param name="sb">SpriteBatch to draw with.</param>
        public static void Draw(SpriteBatch sb)
        {
            // Alpha can go above 1 or below 0 during a fade, so it is clamped before use as a
            // colour factor.
            float alphaTemp = MathHelper.Clamp(alpha, 0, 1);

            sb.Draw(backgroundTex, new Rectangle(0, 0, 1280, 720), Color.White * alphaTemp);

            //  Draw the gridscan stuff over it
            sb.End();
            // The effect reads the scanner mask from texture slot 1; it and the offset must be set
            // after End and before Begin so they apply to this batch.
            sb.GraphicsDevice.Textures[1] = WorldSpriteHashtable.GetSprite("mainmenu/scangridscanner");
            bgScanEffect.Parameters["MaskOffset"].SetValue(bgScanPosition);
            sb.Begin(SpriteSortMode.BackToFront, BlendState.Additive, null, null, null, bgScanEffect);
            sb.Draw(WorldSpriteHashtable.GetSprite("mainmenu/scangrid"), new Rectangle(0, 0, 1280, 720),
                new Color(180, 180, 180) * 0.65f * alphaTemp);

            sb.End();
            // The default batch is reopened because callers draw more after this and end the batch
            // themselves.
            sb.Begin();
        }
        #endregion
    }
    #endregion
}
