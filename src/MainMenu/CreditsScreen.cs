/*
 * Runs a three-state screen over the grid-scan background: reset enters FADE_IN on page 0, and
 * Update advances the background on every call. While fading, the main menu keeps updating and is
 * drawn under the background. When the fade finishes, FADE_IN becomes DISPLAY and starts the
 * music, while FADE_OUT sets the game flow back to MAIN_MENU and calls goFromCredits. In DISPLAY,
 * A or right and left move between pages, and B or Back starts the fade out and stops the music.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SpaceTennis.Audio;
using SpaceTennis.FieldOfView;

namespace SpaceTennis.MainMenu
{
    /// <summary>
    /// Credits pages on the grid-scan background, paged with left/right and left with B; the same
    /// fade in, display, fade out cycle as AwardmentScreen.
    /// </summary>
    public static class CreditsScreen
    {
        private enum State
        {
            FADE_IN,
            DISPLAY,
            FADE_OUT
        }
        private static State currentState;

        private static Color textColour = new Color(255, 200, 190);

        /// <summary>
        /// Each page is a title and its lines.
        /// </summary>
        private static string[][] pages = {
            new string[] { "CREDITS", "", "A Nimbus Forge Games production" },
            new string[] { "THE TEAM", "Created by Alex Marlow" },
            new string[] { "THANKS", "Everyone who tested the game", "", "Thank you for playing!" }
        };
        /// <summary>
        /// Index of the page shown, from 0 to pages.Length - 1, which is 0 to 2 here.
        /// </summary>
        private static int screenDisplay = 0;

        public static void reset()
        {
            currentState = State.FADE_IN;
            GridscanBackground.setBackground("mainmenu/redbg");
            // Called with true on entry and with false when B starts the fade out.
            GridscanBackground.resetWithFade(true);
            screenDisplay = 0;
        }

        public static void Update(GameTime gameTime)
        {
            GridscanBackground.Update();
            switch (currentState)
            {
                case State.FADE_IN:
                    MainMenuHandler.Update(gameTime);
                    if (GridscanBackground.fadeDone)
                    {
                        currentState = State.DISPLAY;
                        MusicHandler.startBackgroundMusic("music-overworld");
                    }
                    break;
                case State.FADE_OUT:
                    MainMenuHandler.Update(gameTime);
                    if (GridscanBackground.fadeDone)
                    {
                        GameFlowHandler.currentState = GameFlowHandler.State.MAIN_MENU;
                        MainMenuHandler.goFromCredits();
                    }
                    break;
                case State.DISPLAY:
                    // Only one of the three inputs acts per frame, in this order; on the last page
                    // A or right does nothing and the checks fall through to left and B.
                    if ((ControllerHandler.players[0].getIsAPressed() || ControllerHandler.players[0].getIsRightPressed())
                        && screenDisplay < pages.Length - 1)
                    {
                        screenDisplay++;
                    }
                    else if (ControllerHandler.players[0].getIsLeftPressed() && screenDisplay > 0)
                    {
                        screenDisplay--;
                    }
                    else if (ControllerHandler.players[0].getIsBOrBackPressed())
                    {
                        currentState = State.FADE_OUT;
                        GridscanBackground.resetWithFade(false);
                        MusicHandler.stopBackgroundSong(false);
                    }
                    break;
            }
        }

        public static void Draw(SpriteBatch sb)
        {
            // The menu is drawn first, so the background is drawn over it during fades.
            if (currentState != State.DISPLAY)
                MainMenuHandler.Draw(sb);
            GridscanBackground.Draw(sb);
            if (currentState != State.DISPLAY)
                return;

            FieldOfViewHandler.drawScreenBackground(sb, new Rectangle(100, 60, 1080, 600),
                new Color(20, 5, 0), new Color(10, 10, 10));
            sb.Draw(WorldSpriteHashtable.GetSprite("button-b"), new Rectangle(120, 600, 40, 40), Color.White);
            sb.DrawString(FontHandler.smallText, "Return to Menu", new Vector2(170, 605), textColour);

            // The page number is shown from 1 and centred on x 640, between the two arrows; the
            // arrows are drawn on every page, even the first and last.
            string pageStr = (screenDisplay + 1).ToString();
            sb.DrawString(FontHandler.smallText, pageStr, new Vector2(640 - FontHandler.smallText.MeasureString(pageStr).X / 2, 605), textColour);
            sb.Draw(WorldSpriteHashtable.GetSprite("mainmenu/selectarrow"), new Rectangle(583, 605, 24, 27), null,
                Color.White, 0f, Vector2.Zero, SpriteEffects.FlipHorizontally, 0);
            sb.Draw(WorldSpriteHashtable.GetSprite("mainmenu/selectarrow"), new Rectangle(677, 605, 24, 27), Color.White);

            // The crest is drawn only on the first page, under the text drawn after it.
            if (screenDisplay == 0)
                sb.Draw(WorldSpriteHashtable.GetSprite("mainmenu/redcrest1"), new Rectangle(540, 300, 200, 200), Color.White);

            // Lines are centred on x 640; the title in big text, the rest in small text below it.
            string[] page = pages[screenDisplay];
            sb.DrawString(FontHandler.bigText, page[0], new Vector2(640 - FontHandler.bigText.MeasureString(page[0]).X / 2, 100), textColour);
            for (int i = 1; i < page.Length; i++)
            {
                sb.DrawString(FontHandler.smallText, page[i], new Vector2(640 - FontHandler.smallText.MeasureString(page[i]).X / 2, 170 + 45 * i), textColour);
            }
        }
    }
}
