/*
 * Runs a paged information screen, driven each frame by Update and Draw, from which the first
 * local player can send challenges to friends. After reset, a background fade-in leads to a
 * sign-in check that may open the system sign-in guide. Once that guide closes the pages are
 * shown, and B, Back or losing the sign-in starts a fade-out that hands control back to the main
 * menu. Moving to page index 2 rereads the player's online privileges into shared static flags.
 * Trying to move past page 2 then uses those flags to open either a plain message composer or a
 * game-invite guide for up to three random friends.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;
using Media = Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Storage;
using SpaceTennis.Misc;
using SpaceTennis.MainMenu;
using SpaceTennis.FieldOfView;
using SpaceTennis.Audio;
using SpaceTennis.Worldmap;

namespace SpaceTennis.NetworkMarket
{
    public static class SendInvite
    {
        /// <summary>
        /// Highest page index, so pages run 0 to 3, one for each case drawn in Draw.
        /// </summary>
        const int MAX_SCREENS = 3;

        static State currentState;
        /// <summary>
        /// States normally run FADE_IN, CHECK_SIGN_IN, optionally WAIT_GUIDE, then DISPLAY, with
        /// FADE_OUT ending the screen; WAIT_GUIDE is also entered from DISPLAY while a guide opened
        /// by switchToScreen is visible.
        /// </summary>
        enum State
        {
            FADE_IN,
            CHECK_SIGN_IN,
            WAIT_GUIDE,
            DISPLAY,
            FADE_OUT
        };

        /// <summary>
        /// Index of the page being shown, kept within 0..MAX_SCREENS by the bounds checks in
        /// Update.
        /// </summary>
        static int screenDisplay = 0;
        /// <summary>
        /// Must stay equal to screenDisplay + 1.
        /// </summary>
        static string screenDisplayStr = "1";
        /// <summary>
        /// Both flags are refreshed only when switchToScreen lands on page 2 with a signed-in
        /// player, and reset clears them, so page 3 stays locked until page 2 has been reached
        /// again in this visit.
        /// </summary>
        static bool privilegeMessages = false;
        static bool privilegeGold = false;

        /// <summary>
        /// Must run before the first Update of each visit, since it puts the state machine back to
        /// FADE_IN, starts the fade-in and returns to page 0 with the privilege flags cleared.
        /// </summary>
        public static void reset()
        {
            privilegeMessages = false;
            privilegeGold = false;
            currentState = State.FADE_IN;
            GridscanBackground.setBackground("mainmenu/greybg");
            GridscanBackground.resetWithFade(true);
            screenDisplay = 0;
            screenDisplayStr = "1";
        }

        public static void Update(GameTime gameTime)
        {
            // The background advances every frame whatever the state, because both fade states
            // poll its fadeDone flag to move on.
            GridscanBackground.Update();
            switch (currentState)
            {
                case State.FADE_IN:
                    MainMenuHandler.Update(gameTime);
                    if (GridscanBackground.fadeDone)
                    {
                        currentState = State.CHECK_SIGN_IN;
                        MusicHandler.startBackgroundMusic("music-overworld");
                    }
                    break;
                case State.CHECK_SIGN_IN:
                    // A null entry means the first player's controller has no signed-in profile.
                    SignedInGamer gamer = Gamer.SignedInGamers[ControllerHandler.players[0].getIndex()];
                    if (gamer == null)
                    {
                        try
                        {
                            // If a guide is already open the exception is swallowed and the state
                            // stays CHECK_SIGN_IN, so the sign-in prompt is retried on the next
                            // frame.
                            Guide.ShowSignIn(1, true);
                            currentState = State.WAIT_GUIDE;
                        }
                        catch (GuideAlreadyVisibleException)
                        {
                        }
                    }
                    else
                    {
                        currentState = State.DISPLAY;
                    }
                    break;

                case State.WAIT_GUIDE:
                    // The guide's outcome is not checked here; DISPLAY rechecks the sign-in every
                    // frame and fades out if the player is still signed out.
                    if (!Guide.IsVisible)
                    {
                        currentState = State.DISPLAY;
                    }
                    break;
                case State.FADE_OUT:
                    MainMenuHandler.Update(gameTime);
                    if (GridscanBackground.fadeDone)
                    {
                        // Control returns to the main menu only once the fade-out has finished.
                        GameFlowHandler.currentState = GameFlowHandler.State.MAIN_MENU;
                        MainMenuHandler.goFromChallenge();
                    }
                    break;

                case State.DISPLAY:
                    // update screen display number
                    if (ControllerHandler.players[0].getIsAPressed() ||
                        ControllerHandler.players[0].getIsRightPressed())
                    {
                        // A or Right on the last page does nothing; moving from page 2 to 3 may
                        // open a guide and keep the page at 2, as handled in switchToScreen.
                        if (screenDisplay < MAX_SCREENS)
                        {
                            switchToScreen(screenDisplay + 1);
                        }
                    }
                    else if (ControllerHandler.players[0].getIsLeftPressed())
                    {
                        if (screenDisplay > 0)
                        {
                            switchToScreen(screenDisplay - 1);
                        }
                    }

                    // Signing out while the pages are shown also leaves the screen, as does B or
                    // Back.
                    SignedInGamer g = Gamer.SignedInGamers[ControllerHandler.players[0].getIndex()];
                    if (g == null || ControllerHandler.players[0].getIsBOrBackPressed())
                    {
                        // exit
                        startFadeExit();
                    }
                    break;
            }
        }

        public static void Draw(SpriteBatch sb)
        {
            // Outside DISPLAY only the menu and the fading background are drawn, with the
            // background drawn over the menu.
            if (currentState != State.DISPLAY)
            {
                MainMenuHandler.Draw(sb);
            }
            GridscanBackground.Draw(sb);
            if (currentState != State.DISPLAY)
            {
                return;
            }

            FieldOfViewHandler.drawScreenBackground(sb, new Rectangle(100, 60, 1080, 600), new Color(10, 10, 10), new Color(30, 30, 30));

            // Page 2 depends on the privilege flags set by switchToScreen; page 3 is only reached
            // by a player with both privileges when no network session is available.
            switch (screenDisplay)
            {
                case 0:
                    drawFastFriends(sb);
                    smallString(sb, "You can send a challenge to your friends, telling them about Galratec.", new Vector2(130, 205));
                    smallString(sb, "If they respond while you are still playing the game, they will add", new Vector2(130, 290));
                    smallString(sb, "to your \"Fast Friends Total\" (above), and will be able to see", new Vector2(130, 330));
                    smallString(sb, "your high score tables.", new Vector2(130, 370));
                    break;
                case 1:
                    drawFastFriends(sb);
                    smallString(sb, "You need Xbox LIVE Gold and the ability to send messages to be", new Vector2(130, 205));
                    smallString(sb, "able to participate in this.", new Vector2(130, 245));
                    smallString(sb, "If your friends don't respond during this game session, they will", new Vector2(130, 330));
                    smallString(sb, "not be added to your total. If you know your friend downloaded the", new Vector2(130, 370));
                    smallString(sb, "game but was not added to your total, try sending another challenge.", new Vector2(130, 410));
                    break;
                case 2:
                    drawScreen2(sb);
                    break;
                case 3:
                    drawFastFriends(sb);
                    smallString(sb, "You don't seem to be connected to the internet. Check your", new Vector2(130, 205));
                    smallString(sb, "internet settings.", new Vector2(130, 245));
                    smallString(sb, "You can also try signing out of your gamertag then back in, or", new Vector2(130, 330));
                    smallString(sb, "press B to go back to the main menu, then return to this", new Vector2(130, 370));
                    smallString(sb, "screen again.", new Vector2(130, 410));
                    break;
            }

            sb.Draw(WorldSpriteHashtable.GetSprite("button-b"), new Rectangle(120, 600, 40, 40), Color.White);
            sb.DrawString(FontHandler.smallText, "Return to Menu", new Vector2(170, 605), MainMenuHandler.textColour);

            // The page number is centred on the 1280-wide screen, which puts a single digit
            // between the two arrows at x 583 and 677.
            sb.DrawString(FontHandler.smallText, screenDisplayStr,
                new Vector2(1280 / 2 - FontHandler.smallText.MeasureString(screenDisplayStr).X / 2, 605),
                MainMenuHandler.textColour);
            // The left arrow reuses the right-arrow sprite, flipped horizontally.
            sb.Draw(WorldSpriteHashtable.GetSprite("mainmenu/selectarrow"), new Rectangle(583, 605, 24, 27),
                null, Color.White, 0, Vector2.Zero, SpriteEffects.FlipHorizontally, 0);
            sb.Draw(WorldSpriteHashtable.GetSprite("mainmenu/selectarrow"), new Rectangle(677, 605, 24, 27), Color.White);
        }

        static void smallString(SpriteBatch sb, string str, Vector2 point)
        {
            sb.DrawString(FontHandler.smallText, str, point,
                MainMenuHandler.textColour);
        }
        static void bigString(SpriteBatch sb, string str, Vector2 point)
        {
            sb.DrawString(FontHandler.bigText, str, point,
                MainMenuHandler.textColour);
        }

        /// <summary>
        /// Changes the page and, on the way to pages 2 and 3, refreshes privileges or opens a guide
        /// instead of simply moving.
        /// </summary>
        static void switchToScreen(int newScreen)
        {
            // periodically test for these
            SignedInGamer g = Gamer.SignedInGamers[ControllerHandler.players[0].getIndex()];
            // Privileges are read only when landing on page 2, whether coming from page 1 or back
            // from page 3.
            if (newScreen == 2 && g != null)
            {
                privilegeGold = g.Privileges.AllowOnlineSessions;
                privilegeMessages = g.Privileges.AllowCommunication != GamerPrivilegeSetting.Blocked;

                if (privilegeGold && privilegeMessages && g.IsSignedInToLive)
                {
                    // A reconnect is only attempted for a player who could use a session;
                    // hasSession later decides between the invite guide and page 3.
                    NetworkViralMarketer.reconnectIfNecessary();
                }
            }

            // Without the message privilege the page stays where it was.
            if (newScreen > 2 && !privilegeMessages)
            {
                // cannot view screen
                return;
            }

            // entering dialog screen
            if (g != null && newScreen > 2)
            {
                FriendCollection fc = g.GetFriends();
                // Stays null when the player has no friends and is then passed to the guide as it
                // is.
                List<Gamer> gamers = null;

                if (fc.Count > 0) // must have a friend
                {
                    // get 3 random friends! (if possible)
                    int[] randU = new int[3];
                    gamers = new List<Gamer>();
                    // Picks up to three distinct friend indices by redrawing any index already
                    // chosen. With 2 friends, i=0 might pick 1, i=1 redraws until it gets 0, and
                    // i=2 breaks because 2 >= Count, so the retry loop is never asked for an index
                    // that cannot exist.
                    for (int i = 0; i < 3; i++)
                    {
                        if (i >= fc.Count)
                        {
                            break;
                        }

                        bool same;
                        int rU;
                        do
                        {
                            same = false;
                            rU = StaticUtilities.getRNG().Next(fc.Count);
                            for (int j = 0; j < i; j++)
                            {
                                if (randU[j] == rU)
                                {
                                    same = true;
                                    break;
                                }
                            }
                        } while (same);

                        randU[i] = rU;

                        gamers.Add(fc[rU]);
                    }
                }
                // Without the session privilege a plain message built by getFallbackMessage is
                // composed; with it, a game invite is shown only if a session exists. Either
                // branch forces the page back to 2, even when the guide was already open, so only
                // a player with both privileges and no session ends on page 3.
                if (!privilegeGold)
                {
                    try
                    {
                        Guide.ShowComposeMessage(ControllerHandler.players[0].getIndex(), getFallbackMessage(), gamers);
                        currentState = State.WAIT_GUIDE;
                    }
                    catch (GuideAlreadyVisibleException)
                    {
                    }
                    newScreen = 2;
                } else if (NetworkViralMarketer.hasSession())
                {
                    try
                    {
                        Guide.ShowGameInvite(ControllerHandler.players[0].getIndex(), gamers);
                        currentState = State.WAIT_GUIDE;
                    }
                    catch (GuideAlreadyVisibleException)
                    {
                    }
                    newScreen = 2;
                }
            }


            // Plain page moves and the forced return to page 2 both end here.
            screenDisplay = newScreen;
            screenDisplayStr = (newScreen + 1).ToString();
        }

        /// <summary>
        /// Starts the fade-out and stops the music; Update leaves FADE_OUT only after the
        /// background reports fadeDone.
        /// </summary>
        static void startFadeExit()
        {
            currentState = State.FADE_OUT;
            GridscanBackground.resetWithFade(false);
            MusicHandler.stopBackgroundSong(false);
        }

        /// <summary>
        /// Draws the saved invite count next to the length of the invitedTags array, separated by a
        /// slash made from two rotated edge sprites with an additive glow.
        /// </summary>
        static void drawFastFriends(SpriteBatch sb)
        {
            bigString(sb, "Fast Friends Total:",
                new Vector2(280, 85));


            DigitPainter.drawNumber(sb, new Point(700, 85),
                SaveGameHandler.gameData.invitedTagsLength, MainMenuHandler.textColour);
            DigitPainter.drawNumber(sb, new Point(800, 85),
                SaveGameHandler.gameData.invitedTags.Length, MainMenuHandler.textColour);
            for (int j = 0; j < 2; j++)
            {
                // j=0 places the upper stroke at (745,95) and j=1 the lower stroke 5 left and 18
                // down, both rotated 1.8 radians about origin (9,2).
                sb.Draw(WorldSpriteHashtable.GetSprite("digits/digit-edge"),
                    new Rectangle(745 - j * 5, 95 + j * 18, 18, 5), null, MainMenuHandler.textColour, 1.8f, new Vector2(9, 2), SpriteEffects.None, 0f);
            }
            // Ends the caller's batch to draw the glow with additive blending, then restarts it
            // with default settings. The caller must therefore have begun the batch before
            // calling, and any custom Begin settings it used are lost for the rest of its drawing.
            sb.End();

            sb.Begin(SpriteSortMode.Texture, BlendState.Additive);
            for (int j = 0; j < 2; j++)
            {
                sb.Draw(WorldSpriteHashtable.GetSprite("digits/digit-edge-glow"),
                    new Rectangle(745 - j * 5, 95 + j * 18, 28, 15), null, MainMenuHandler.textColour * 0.6f, 1.8f, new Vector2(12, 5), SpriteEffects.None, 0f);
            }
            sb.End();
            sb.Begin();
        }

        static void drawScreen2(SpriteBatch sb)
        {
            // Checks run in order: no message privilege blocks everything, then no session
            // privilege leaves only the plain-message option.
            if (!privilegeMessages)
            {
                smallString(sb, "You are not allowed to send messages over Xbox LIVE, so you", new Vector2(130, 125));
                smallString(sb, "cannot challenge your friends.", new Vector2(130, 165));
                smallString(sb, "Press B to return to the main menu.", new Vector2(130, 285));
                return;
            }
            if (!privilegeGold)
            {
                smallString(sb, "You do not have Xbox LIVE Gold, so you cannot send a direct challenge.", new Vector2(130, 125));
                smallString(sb, "You can, however, send a simple message to your friends with your", new Vector2(130, 205));
                smallString(sb, "highest score, but it won't add to the Fast Friends total.", new Vector2(130, 245));
                return;
            }

            drawFastFriends(sb);
            smallString(sb, "Most recent 5 Fast Friends:",
                new Vector2(130, 205));


            if (SaveGameHandler.gameData.invitedTagsLength == 0)
            {
                smallString(sb, "(none)",
                    new Vector2(160, 245));
                return;
            }

            for (int i = 0; i < SaveGameHandler.gameData.invitedTagsLength; i++)
            {
                if (i >= 5)
                {
                    break;
                }
               

                // Walks back from the last filled slot, so the newest tags come first: with 7
                // saved tags u runs 6, 5, 4, 3, 2 and the loop stops at i=5.
                int u = SaveGameHandler.gameData.invitedTagsLength - i - 1;
                smallString(sb, SaveGameHandler.gameData.invitedTags[u],
                    new Vector2(160, 245 + i * 40));
            }
        }

        /// <summary>
        /// Builds the text for the compose-message guide; with no unlocked levels a fixed line is
        /// returned instead.
        /// </summary>
        static string getFallbackMessage()
        {
            if (SaveGameHandler.gameData.getUnlockedLevels(false) == 0)
            {
                return "You checked out Galratec yet? It's a neat indie game!";
            }
            else
            {
                string s;
                s = "";

                int higestScoreID = 0;
                int higestScore = 0;
                // Keeps the first level with the strictly highest score, so if every score is 0
                // the message names level 0 with 0 points.
                for (int i = 0; i < SaveGameHandler.gameData.getUnlockedLevels(false); i++)
                {
                    if (SaveGameHandler.gameData.getHiScore(false, i) > higestScore)
                    {
                        higestScore = SaveGameHandler.gameData.getHiScore(false, i);
                        higestScoreID = i;
                    }
                }

                s += "I scored " + higestScore.ToString() + " pts on ";
                s += LevelPreviewHandler.getLevelName(higestScoreID);
                s += " in Galratec! ";

                string tail = "";
                // Next(5) returns 0 to 4, so one of the five cases always sets tail.
                switch (StaticUtilities.getRNG().Next(5))
                {
                    case 0:
                        tail = "*hip thrust in your direction*";
                        break;
                    case 1:
                        tail = "Too bad you aren't hipster enough to beat me.";
                        break;
                    case 2:
                        tail = "Yep, I'm bragging. And you can't brag back.";
                        break;
                    case 3:
                        tail = "Also, your gamertag is awesome. Just sayin.";
                        break;
                    case 4:
                        tail = "And I expect that score to remain unbeaten by you.";
                        break;
                }

                // The tail is dropped when adding it would make the message 200 characters or
                // longer.
                if ((s.Length + tail.Length) < 200)
                {
                    s += tail;
                }

                return s;
            }
        }
    }
}
