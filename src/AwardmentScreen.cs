/*
 * Shows a paged list of the 11 awardments, four per page, between fades to and from the main menu.
 * reset starts a fade-in and loads page 0. Update moves from FADE_IN to DISPLAY when the
 * background fade finishes, turns pages on player one's input, and on B or Back fades out and
 * hands control back to the main menu. switchToScreen fills three parallel arrays for the current
 * page, and Draw reads them each frame. During either fade the main menu is updated and drawn
 * under the background, and the screen's own panel is drawn only in DISPLAY.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using SpaceTennis.Audio;
using SpaceTennis.FieldOfView;
using SpaceTennis.MainMenu;

namespace SpaceTennis {
    public static class AwardmentScreen {
        private enum State {
            FADE_IN,
            DISPLAY,
            FADE_OUT
        }
        private static State currentState;

        private static Color textColour = new Color(120, 220, 170);

        /// <summary>
        /// Zero-based page index; screenDisplayStr holds its one-based label so Draw does not
        /// rebuild the string every frame.
        /// </summary>
        private static int screenDisplay = 0;
        private static string screenDisplayStr = "1";

        private const int MEDALS_PER_PAGE = 4;
        /// <summary>
        /// Parallel per-page slots holding the medal sprite (null when the award is not earned or
        /// the slot is empty), the name and the condition text.
        /// </summary>
        private static Texture2D[] pageMedals = null;
        private static string[] pageNames = null;
        private static string[] pageConditions = null;

        public static void reset() {
            currentState = State.FADE_IN;
            GridscanBackground.setBackground("mainmenu/greenbg");
            GridscanBackground.resetWithFade(true);

            // The arrays are allocated once and reused by every later reset.
            if (pageMedals == null) {
                pageMedals = new Texture2D[MEDALS_PER_PAGE];
                pageNames = new string[MEDALS_PER_PAGE];
                pageConditions = new string[MEDALS_PER_PAGE];
            }
            switchToScreen(0);
        }

        public static void Update(GameTime gameTime) {
            GridscanBackground.Update();
            switch (currentState) {
                case State.FADE_IN:
                    MainMenuHandler.Update(gameTime);
                    if (GridscanBackground.fadeDone) {
                        currentState = State.DISPLAY;
                        MusicHandler.startBackgroundMusic("music-overworld");
                    }
                    break;
                case State.FADE_OUT:
                    MainMenuHandler.Update(gameTime);
                    if (GridscanBackground.fadeDone) {
                        // Once the fade-out finishes, the game flow is switched back to the main
                        // menu.
                        GameFlowHandler.currentState = GameFlowHandler.State.MAIN_MENU;
                        MainMenuHandler.goFromCredits();
                    }
                    break;
                case State.DISPLAY:
                    // A and Right both go forward and take precedence over Left; switchToScreen
                    // ignores pages out of range, so pressing past either end does nothing.
                    if (ControllerHandler.players[0].getIsAPressed()
                        || ControllerHandler.players[0].getIsRightPressed()) {
                        switchToScreen(screenDisplay+1);
                        
                    } else if (ControllerHandler.players[0].getIsLeftPressed()) {
                        switchToScreen(screenDisplay-1);
                        
                    } else if (ControllerHandler.players[0].getIsBOrBackPressed()) {
                        currentState = State.FADE_OUT;
                        GridscanBackground.resetWithFade(false);
                        MusicHandler.stopBackgroundSong(false);
                    }
                    break;
            }
        }

        public static void Draw(SpriteBatch sb) {
            if (currentState != State.DISPLAY) {
                SpaceTennis.MainMenu.MainMenuHandler.Draw(sb);
            }
            SpaceTennis.MainMenu.GridscanBackground.Draw(sb);

            if (currentState != State.DISPLAY) return; //don't draw own stuff if still in transition

            FieldOfViewHandler.drawScreenBackground(sb,
                new Rectangle(100, 60, 1080, 600),
                new Color(0, 20, 5),
                new Color(0, 10, 10));
            sb.Draw(WorldSpriteHashtable.GetSprite("button-b"),
                new Rectangle(120, 600, 40, 40),
                Color.White);
            sb.DrawString(FontHandler.smallText, "Return to Menu", new Vector2(170, 605), textColour);

            // The page number is centred on x = 640 by subtracting half its measured width,
            // between the two arrows at 583 and 677.
            sb.DrawString(FontHandler.smallText, screenDisplayStr, new Vector2(640 - FontHandler.smallText.MeasureString(screenDisplayStr).X / 2, 605), textColour);
            sb.Draw(WorldSpriteHashtable.GetSprite("mainmenu/selectarrow"),
                new Rectangle(583, 605, 24, 27), null,
                Color.White,
                0f,
                Vector2.Zero,
                SpriteEffects.FlipHorizontally,
                0);
            sb.Draw(WorldSpriteHashtable.GetSprite("mainmenu/selectarrow"),
                new Rectangle(677, 605, 24, 27),
                Color.White);

            //drawing medals
            bigString(sb, "AWARDMENTS", new Vector2(500, 80));
            smallString(sb, "Complete challenge. Acquire retro-styled medal.", new Vector2(300, 120));
            for (int i = 0; i < MEDALS_PER_PAGE; i++) {
                Color mainColour;
                // An unearned award still shows its name and condition, in the screen's text
                // colour and with no medal; earned ones show the medal and white text.
                if (pageMedals[i] == null) {
                    mainColour = textColour;
                } else {
                    mainColour = Color.White;

                    sb.Draw(pageMedals[i], new Rectangle(180, 190 + 100 * i, 28, 60), Color.White);
                }
                sb.DrawString(FontHandler.smallText, pageNames[i], new Vector2(260, 185 + 100 * i), mainColour);
                sb.DrawString(FontHandler.smallText, pageConditions[i], new Vector2(260, 220 + 100 * i), mainColour);
            }
        }

        private static void smallString(SpriteBatch sb, string str, Vector2 point) {
            sb.DrawString(FontHandler.smallText, str, point, textColour);
        }
        private static void bigString(SpriteBatch sb, string str, Vector2 point) {
            sb.DrawString(FontHandler.bigText, str, point, textColour);
        }


        private static void switchToScreen(int newScreen) {
            if (newScreen < 0)
                return;
            int firstMedal = MEDALS_PER_PAGE * newScreen;
            // Only pages 0 to 2 exist: page 3 would start at index 12, past the last of the 11
            // awards, so it is rejected.
            if (firstMedal >= 11)
                return;
            for (int i = 0; i < MEDALS_PER_PAGE; i++) {
                // On page 2 the slots hold awards 8, 9 and 10, and the fourth slot is blanked to
                // empty strings with no medal.
                if (i+firstMedal >= 11) {
                    pageMedals[i] = null;
                    pageNames[i] = pageConditions[i] = "";
                    continue;
                }
                // The slot index plus the page offset is cast straight to Awardment, so this
                // relies on the enum values being 0 to 10 in display order.
                Awardment thisAwardment = (Awardment)(i + firstMedal);
                AwardmentHandler.getDetails(thisAwardment, out pageNames[i], out pageConditions[i], out pageMedals[i]);
                // getDetails always fills in the medal, so the medal is cleared afterwards for
                // awards not yet held.
                if (!AwardmentHandler.alreadyHasAwardment(thisAwardment)) {
                    pageMedals[i] = null;
                }
            }
            // The page fields update only after a valid page is loaded, so a rejected request
            // leaves the current page in place.
            screenDisplay = newScreen;
            screenDisplayStr = (newScreen + 1).ToString();
        }
    }
}
