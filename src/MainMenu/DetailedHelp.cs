/*
 * Runs the instructions screen as a three-phase state machine: it fades in over the main menu,
 * shows one of eleven pages that the first controller steps through, and fades back out to the
 * menu. reset must be called before use; it picks the background, starts the fade-in and selects
 * page 0. Update drives GridscanBackground's fade and the page input, and page 3 runs a live
 * FieldOfViewHandler demonstration whose spaces switchToScreen builds on arrival and the B/Back
 * handler dumps on exit. Draw and drawGalratec end and restart the caller's SpriteBatch to change
 * blend mode, so the batch must already be begun when they are called.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;
using SpaceTennis.FieldOfView;

namespace SpaceTennis.MainMenu
{
    #region Detailed Help Handler
    /// <summary>
    /// A handler class to deal with the detailed help screen,
    /// the instructions screen which describes all the features of the game.
    /// </summary>
    public static class DetailedHelp
    {
        #region Enum/Constant
        /// <summary>
        /// Phase of the screen; only DISPLAY accepts input and draws page content, while the two
        /// fade phases wait on GridscanBackground.fadeDone.
        /// </summary>
        enum State
        {
            FADE_IN,
            DISPLAY,
            FADE_OUT,
        }
        /// <summary>
        /// Page index of the live demonstration, which skips the usual panel and footer and is the
        /// only page that updates FieldOfViewHandler.
        /// </summary>
        private const int EXAMPLE_SCREEN = 3;
        /// <summary>
        /// Highest page index, not a count: pages run from 0 to 10, so there are eleven, numbered 1
        /// to 11 on screen.
        /// </summary>
        private const int MAX_SCREENS = 10;

        /// <summary>
        /// Pale blue used for every line of help text, including the headings drawn with the big
        /// font.
        /// </summary>
        private static Color textColour = new Color(190, 200, 255);
        #endregion

        #region Variables and Properties
        private static State currentState;

        /// <summary>
        /// Index of the page being shown; changed only through switchToScreen so the label string
        /// and demonstration setup stay in step with it.
        /// </summary>
        private static int screenDisplay = 0;
        /// <summary>
        /// One-based label for the footer, held as a string so Draw does not convert the number
        /// every frame; page 0 shows "1".
        /// </summary>
        private static string screenDisplayStr = "1";

        #endregion

        #region Methods
        /// <summary>
        /// Resets all the objects needed before the help screen can be displayed.
        /// </summary>
        public static void reset()
        {
            // Starting in FADE_IN means Draw keeps the main menu visible underneath until the
            // background has fully faded in.
            currentState = State.FADE_IN;
            GridscanBackground.setBackground(@"mainmenu/bluebg");
            // A fade-in starts alpha at 0 and raises it by 0.02 per update until it passes 1.6, so
            // fadeDone is set after about 80 updates.
            GridscanBackground.resetWithFade(true);
            // Besides selecting the first page, this resets the timer ring and silences its
            // warning sound.
            switchToScreen(0);
        }

        /// <summary>
        /// Updates all appropriate parts of the help screen.
        /// </summary>
        /// <param name="gameTime">Current GameTime</param>
        public static void Update(GameTime gameTime)
        {
            // Advances the scanline and the fade every frame in all three phases, since both fade
            // checks below read fadeDone.
            GridscanBackground.Update();

            switch (currentState)
            {
                case State.FADE_IN:
                    // The menu keeps updating during both fades because Draw still shows it under
                    // the fading background.
                    MainMenuHandler.Update(gameTime);
                    if (GridscanBackground.fadeDone)
                    {
                        currentState = State.DISPLAY;
                        // Music begins only once the background is fully opaque, not when the
                        // screen is first entered.
                        SpaceTennis.Audio.MusicHandler.startBackgroundMusic("music-overworld");
                    }
                    break;

                case State.FADE_OUT:
                    MainMenuHandler.Update(gameTime);
                    // A fade-out starts alpha at 1 and lowers it by 0.05 per update until it drops
                    // below 0, so this takes about 20 updates.
                    if (GridscanBackground.fadeDone)
                    {
                        GameFlowHandler.currentState = GameFlowHandler.State.MAIN_MENU;
                        MainMenuHandler.goFromHelp();
                    }
                    break;

                case State.DISPLAY:
                    // Only the first player's controller navigates, and the else-if chain handles
                    // one input per frame: advance wins over back, and back over leaving.
                    if (ControllerHandler.players[0].getIsAPressed() || ControllerHandler.players[0].getIsRightPressed())
                    {
                        // Stops at page 10; pressing right or A on the last page does nothing, and
                        // B is then the only way out.
                        if (screenDisplay < MAX_SCREENS)
                            switchToScreen(screenDisplay + 1);
                    }
                    else if (ControllerHandler.players[0].getIsLeftPressed())
                    {
                        // Stops at page 0 so the index never goes negative.
                        if (screenDisplay > 0)
                            switchToScreen(screenDisplay - 1);
                    }

                    else if (ControllerHandler.players[0].getIsBOrBackPressed())
                    {
                        // The demonstration spaces, any Galratec and the timer warning sound are
                        // cleared here before fading out, so they do not carry over into the menu
                        // or the next game.
                        FieldOfViewHandler.dumpSpaces();
                        GalratecFlask.destroyGalratec();
                        GalratecTimer.setWarningVolume(0);
                        // Input stops being read from the next frame, since only DISPLAY checks
                        // buttons.
                        currentState = State.FADE_OUT;
                        // Starts the background fading from full opacity down to zero, which the
                        // FADE_OUT case waits for.
                        GridscanBackground.resetWithFade(false);
                        SpaceTennis.Audio.MusicHandler.stopBackgroundSong(false);
                    }
                    // The demonstration is simulated only while its page is shown; on other pages
                    // it is frozen, and returning to page 3 calls createHelpSpaces again.
                    if (screenDisplay == EXAMPLE_SCREEN)
                        FieldOfViewHandler.Update(gameTime);
                    break;

            }
        }

        /// <summary>
        /// Pre-drawing function for the timer, the shield and the example screen.
        /// </summary>
        /// <param name="sb">SpriteBatch</param>
        public static void preDraw(SpriteBatch sb)
        {
            // The timer and shield are prepared every frame whatever page is shown, because pages
            // 2 and 8 draw them.
            GalratecTimer.preDraw(sb);
            ShieldPainter.preDraw(sb);

            // The demonstration's own pre-drawing runs only on its page, matching its Update and
            // Draw.
            if (screenDisplay == EXAMPLE_SCREEN)
            {
                FieldOfViewHandler.preDraw(sb);
            }
        }

        /// <summary>
        /// Draws the instructions.
        /// </summary>
        /// <param name="sb">SpriteBatch</param>
        public static void Draw(SpriteBatch sb)
        {
            // During a fade the menu is drawn first and the partly transparent background over it,
            // which produces the cross-fade.
            if (currentState != State.DISPLAY)
                MainMenuHandler.Draw(sb);

            GridscanBackground.Draw(sb);

            // No page content is drawn until the fade-in has finished, and none during the
            // fade-out.
            if (currentState != State.DISPLAY)
                return;

            // Every page except the demonstration gets a framed panel covering 100 to 1180 by 60
            // to 660 and a footer with the B prompt, page number and arrows.
            if (screenDisplay != EXAMPLE_SCREEN)
            {
                FieldOfViewHandler.drawScreenBackground(sb, new Rectangle(100, 60, 1080, 600),
                    new Color(10, 10, 20), new Color(10, 10, 30));

                sb.Draw(WorldSpriteHashtable.GetSprite("button-b"), new Rectangle(120, 600, 40, 40),
                    Color.White);
                sb.DrawString(FontHandler.smallText, "Return to Menu", new Vector2(170, 605), textColour);
                // Centres the number on x = 640 by subtracting half its measured width; a label 20
                // pixels wide starts at 630, between the two arrows.
                sb.DrawString(FontHandler.smallText, screenDisplayStr, new Vector2(640f - FontHandler.smallText.MeasureString(screenDisplayStr).X * 0.5f, 605f), textColour);
                // The same arrow sprite is flipped horizontally to serve as the left arrow, at
                // 583, mirrored by the right one at 677.
                sb.Draw(WorldSpriteHashtable.GetSprite("mainmenu/selectarrow"), new Rectangle(583, 605, 24, 27), null,
                    Color.White, 0f, Vector2.Zero, SpriteEffects.FlipHorizontally, 0);
                sb.Draw(WorldSpriteHashtable.GetSprite("mainmenu/selectarrow"), new Rectangle(677, 605, 24, 27),
                    Color.White);
            }

            switch (screenDisplay)
            {
                //  Welcome screen
                case 0:
                    smallString(sb, "Press left or right to move through the help screens",
                        new Vector2(270, 475));
                    sb.DrawString(FontHandler.bigText, "CHAPTER 1  -  BASICS", new Vector2(420, 300), textColour);

                    break;

                //  Basic game structure (ships, Galratec, levels, scores)
                case 1:
                    smallString(sb, "During gameplay, two ships are shown on opposite",
                        new Vector2(120, 75));
                    smallString(sb, "halves of the screen. Which ship you control",
                        new Vector2(120, 110));
                    smallString(sb, "depends on the mode you selected.",
                        new Vector2(120, 145));
                    // Each ship is built from a tinted base and an untinted cockpit in the same
                    // rectangle; the blue and green tints tell the two ships apart.
                    sb.Draw(WorldSpriteHashtable.GetSprite("ship-base"), new Rectangle(900, 90, 100, 70),
                        new Color(180, 180, 240));
                    sb.Draw(WorldSpriteHashtable.GetSprite("ship-cockpit"), new Rectangle(900, 90, 100, 70),
                        Color.White);
                    sb.Draw(WorldSpriteHashtable.GetSprite("ship-base"), new Rectangle(970, 150, 100, 70),
                        new Color(160, 200, 165));
                    sb.Draw(WorldSpriteHashtable.GetSprite("ship-cockpit"), new Rectangle(970, 150, 100, 70),
                        Color.White);
                    smallString(sb, "The glowing green chunk of metal is called Galratec.",
                        new Vector2(350, 280));
                    smallString(sb, "Your aim is to continually pass the Galratec between",
                        new Vector2(350, 315));
                    smallString(sb, "the two ships until you reach the level goal.",
                        new Vector2(350, 350));
                    smallString(sb, "To advance to the next level, you must earn more",
                        new Vector2(220, 435));
                    smallString(sb, "points than the level's target score."
                        , new Vector2(220, 470));
                    // Centred left of the three Galratec lines; drawGalratec restarts the batch,
                    // flushing everything drawn so far.
                    drawGalratec(sb, new Vector2(220, 320));
                    break;
                        
                //  Talk about the Galratec timer.
                case 2:
                    // Shows the ring at the fixed 320 angle set by switchToScreen, with its
                    // warning sound muted there.
                    GalratecTimer.Draw(sb, new Rectangle(960, 130, 120, 120));
                    smallString(sb, "When a ship is carrying the Galratec, a ring timer will",
                        new Vector2(120, 75));
                    smallString(sb, "display above it. If you do not launch the Galratec before",
                        new Vector2(120, 110));
                    smallString(sb, "the ring timer runs out, the Galratec will explode and",
                        new Vector2(120, 145));
                    smallString(sb, "destroy your ship.",
                        new Vector2(120, 180));
                    smallString(sb, "But if you hold on to the Galratec for longer, you'll earn",
                        new Vector2(120, 250));
                    smallString(sb, "more points when you shoot it.",
                        new Vector2(120, 285));
                    // The run of spaces leaves room for the A button sprite drawn at x 620 on the
                    // same line.
                    smallString(sb, "Launch the Galratec by pressing      . The opposite ship must then",
                        new Vector2(120, 340));
                    smallString(sb, "collect it when it reaches their side of the screen.",
                        new Vector2(120, 375));

                    sb.Draw(WorldSpriteHashtable.GetSprite("button-a"), new Rectangle(620, 335, 40, 40),
                        Color.White);

                    sb.Draw(WorldSpriteHashtable.GetSprite("ship-base"), new Rectangle(380, 460, 100, 70),
                        new Color(180, 180, 240));
                    sb.Draw(WorldSpriteHashtable.GetSprite("ship-cockpit"), new Rectangle(380, 460, 100, 70),
                        Color.White);
                    sb.Draw(WorldSpriteHashtable.GetSprite("ship-base"), new Rectangle(820, 490, 100, 70),
                        new Color(160, 200, 165));
                    sb.Draw(WorldSpriteHashtable.GetSprite("ship-cockpit"), new Rectangle(820, 490, 100, 70),
                        Color.White);
                    // The trail runs from x 520 to 704, and the Galratec drawn next is centred at
                    // x 700, at its leading end.
                    sb.Draw(WorldSpriteHashtable.GetSprite("trailexample"), new Rectangle(520, 490, 184, 24),
                        Color.White);
                    drawGalratec(sb, new Vector2(700, 507));

                    break;

                //  Example.
                case 3:
                    // The demonstration is drawn first so the caption bar and text sit on top of
                    // it.
                    FieldOfViewHandler.Draw(sb);
                    FieldOfViewHandler.drawScreenBackground(sb, new Rectangle(200, 80, 890, 40),
                        new Color(10, 10, 20), new Color(10, 10, 30));
                    smallString(sb, "Watch how these two ships collect and shoot the Galratec...",
                        new Vector2(210, 85));
                    break;

                //  Welcome to chapter 2.
                case 4:
                    sb.DrawString(FontHandler.bigText, "CHAPTER 2  -  HEALTH", new Vector2(420, 300), textColour);
                    break;

                //  Obstacles and health.
                case 5:
                    smallString(sb, "The Galratec isn't the only thing you must worry about. As you travel,",
                        new Vector2(120, 75));
                    smallString(sb, "you will encounter many different obstacles that your ship must avoid.",
                        new Vector2(120, 110));

                    // Dark backing box for the hearts, 555 to 725 wide.
                    sb.Draw(WorldSpriteHashtable.GetSprite("whitepixel"),
                        new Rectangle(555, 215, 170, 60), new Color(50, 50, 80));

                    // Three hearts spaced 55 pixels apart: x is 565, 620 and 675, so the last ends
                    // at 718, inside the box.
                    for (byte i = 0; i < 3; i++)
                        sb.Draw(WorldSpriteHashtable.GetSprite("healthheart2"),
                            new Rectangle(565 + i * 55, 222,
                                43, 43), new Color(255, 50, 50));

                    smallString(sb, "If you hit an obstacle, you will lose one unit of health. When you",
                        new Vector2(120, 320));
                    smallString(sb, "lose all units of health, your ship is destroyed and you will lose points.",
                        new Vector2(120, 355));
                    break;

                //  Health orbs.
                case 6:
                    smallString(sb, "But you can recover health. Small red health orbs can be found",
                        new Vector2(120, 75));
                    smallString(sb, "throughout each level, and collecting six will restore one unit of health.",
                        new Vector2(120, 110));
                    smallString(sb, "The orbs also award points.",
                        new Vector2(120, 145));
                    sb.Draw(WorldSpriteHashtable.GetSprite("whitepixel"), new Rectangle(610, 221, 60, 60), new Color(50, 50, 80));
                    // The origin shifts the dot so it sits near the centre of the backing square
                    // at 640, 251.
                    sb.Draw(WorldSpriteHashtable.GetSprite("healthdot"), new Rectangle(640, 250, 48, 48), null,
                        Color.White, 0f, new Vector2(20,19), SpriteEffects.None, 0f);
                    smallString(sb, "If, however, you are overwhelmed by obstacles, don't panic!",
                        new Vector2(120, 320));
                    smallString(sb, "There is a last resort available to you...",
                        new Vector2(120, 355));
                    break;

                //  Welcome to chapter 3.
                case 7:
                    sb.DrawString(FontHandler.bigText, "CHAPTER 3  -  SHIELD", new Vector2(420, 300), textColour);
                    break;

                //  Shield explanation.
                case 8:
                    smallString(sb, "Activate your shield by holding down the shield button, which is",
                        new Vector2(120, 75));
                    sb.Draw(WorldSpriteHashtable.GetSprite("button-lt"), new Rectangle(1020, 75, 25, 35),
                        Color.White);
                    // The spaces after "Or" leave room for the trigger sprite drawn at x 175 on
                    // the same line.
                    smallString(sb, "(Or       for the right ship in Mastermind mode).",
                        new Vector2(120,110));
                    sb.Draw(WorldSpriteHashtable.GetSprite("button-rt"), new Rectangle(175, 110, 25, 35),
                        Color.White);

                    sb.Draw(WorldSpriteHashtable.GetSprite("ship-base"), new Rectangle(180, 310, 100, 70),
                        new Color(180, 180, 240));
                    sb.Draw(WorldSpriteHashtable.GetSprite("ship-cockpit"), new Rectangle(180, 310, 100, 70),
                        Color.White);

                    // The shield needs additive blending, so the current batch is flushed, the
                    // shield drawn in its own additive batch, and a default batch begun again for
                    // the text that follows.
                    sb.End();
                    // Additive blending makes the shield glow brighten the ship beneath it instead
                    // of covering it.
                    sb.Begin(SpriteSortMode.BackToFront, BlendState.Additive);
                    ShieldPainter.Draw(sb, new Point(230,345));
                    sb.End();
                    // Restores a default batch so later text and the caller's own End call still
                    // have a begun batch.
                    sb.Begin();

                    smallString(sb, "Your shield makes you invincible to absolutely everything,",
                        new Vector2(320,220));
                    smallString(sb, "except exploding from holding the Galratec too long. Use",
                        new Vector2(320,255));
                    smallString(sb, "it to power through obstacles to reach runaway Galratec.",
                        new Vector2(320,290));
                    smallString(sb, "In addition, Galratec is attracted to shield energy, so",
                        new Vector2(320,340));
                    smallString(sb, "it will slow down when a shield approaches it.",
                        new Vector2(320,375));
                    break;

                //  Shield drain and points.
                case 9:
                    smallString(sb, "However, the shield will drain your purple shield meter. If the",
                        new Vector2(120, 75));
                    smallString(sb, "shield meter runs out, you cannot use the shield.",
                        new Vector2(120,110));
                    smallString(sb,"Collecting six health orbs restores your shield meter as well",
                        new Vector2(120,180));
                    smallString(sb,"as your health.",
                        new Vector2(120,215));
                    smallString(sb, "At the end of each level, you are awarded bonus points based",
                        new Vector2(120, 285));
                    smallString(sb, "on how full your shield meter is. The higher your shield",
                        new Vector2(120, 320));
                    smallString(sb, "meter, the more points you receive.",
                        new Vector2(120, 355));
                    break;

                // The End
                case 10:
                    // The last page has no arrow onward, so the hint points to B instead.
                    smallString(sb, "Press B to return to the main menu",
                        new Vector2(390, 475));
                    sb.DrawString(FontHandler.bigText, "END", new Vector2(595, 300), textColour);
                    break;
            }
        }

        /// <summary>
        /// Responsible for drawing the glowing Galratec as needed.
        /// </summary>
        /// <param name="sb">SpriteBatch</param>
        /// <param name="pt">Centre of the Galratec glow.</param>
        public static void drawGalratec(SpriteBatch sb, Vector2 pt)
        {
            // Flushes whatever the caller had queued so the glow can use additive blending in a
            // batch of its own.
            sb.End();
            sb.Begin(SpriteSortMode.BackToFront, BlendState.Additive);
            // The origin of 35, 35 centres the glow on pt, as the core's origin of 17, 17 does
            // below.
            sb.Draw(WorldSpriteHashtable.GetSprite("galratecglow"), pt, null,
                    Color.White, 0f, new Vector2(35,35), 1f, SpriteEffects.None, 0f);
            sb.End();
            // The core is drawn in a default batch that is left open for the caller to continue
            // and end.
            sb.Begin();
            sb.Draw(WorldSpriteHashtable.GetSprite("galratec"), pt, null,
                    Color.White, 0f, new Vector2(17,17), 1f, SpriteEffects.None, 0f);
        }

        /// <summary>
        /// Updates screenDisplay and screenDisplayStr to cause a page change
        /// to "newScreen".
        /// </summary>
        /// <param name="newScreen">New screen to display.</param>
        private static void switchToScreen(int newScreen)
        {
            screenDisplay = newScreen;
            // Pages are shown one-based, so index 3 is labelled "4".
            screenDisplayStr = (newScreen + 1).ToString();

            // Every page change resets the timer ring to 320 and mutes its warning, so the timer
            // on page 2 always looks the same and stays silent.
            GalratecTimer.changePieAngle(320);
            GalratecTimer.setWarningVolume(0);

            if (newScreen == EXAMPLE_SCREEN)
            {
                // The demonstration spaces are built each time page 3 is entered; nothing here
                // removes them when leaving it.
                FieldOfViewHandler.createHelpSpaces();
            }
        }

        /// <summary>
        /// Helper method for drawing small text.
        /// </summary>
        /// <param name="str">Text to draw.</param>
        /// <param name="point">Top-left corner</param>
        private static void smallString(SpriteBatch sb, string str, Vector2 point)
        {
            // All body text shares the small font and the help text colour; only positions differ.
            sb.DrawString(FontHandler.smallText, str, point, textColour);
        }
        #endregion
    }
    #endregion
}
