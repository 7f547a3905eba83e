/*
 * Runs the title sequence as a frame-counted state machine: logo fade, save-data load, fade-in,
 * press-start, then menus, and finally a fade into the overworld or the intro level. Update
 * advances the state and the animated backdrop (scrolling starfield, falling stars, a periodically
 * relaunched GalratecFlask), while Draw renders whatever the current state shows and briefly
 * switches the SpriteBatch to additive blending for the logo glow. The static go-to and go-from
 * methods move GameFlowHandler between the help, credits, awardments and challenge screens,
 * restart title music, and return focus to the right menu. Two helper classes handle the
 * trial-blocked popup and an exit advert screen.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using SpaceTennis.FieldOfView;
using SpaceTennis.Misc;
using SpaceTennis.Worldmap;
using SpaceTennis.Audio;

namespace SpaceTennis.MainMenu
{
    public static class MainMenuHandler
    {
        /// <summary>
        /// These indices address the menus array in the order Initialize fills it.
        /// </summary>
        public const int MENUMain = 0;
        public const int MENUStartHelp = 1;
        public const int MENUHelpCredits = 2;

        /// <summary>
        /// Initialize must run before Update or Draw reach the menu states, because both loop over
        /// every entry here.
        /// </summary>
        public static MenuObject[] menus;

        /// <summary>
        /// LOGO → WAIT_FOR_LOADING → FADE_TO_START → PRESS_START → MENUS follows from Update's own
        /// timers. FADE_TO_OVERWORLD and BR_AD are entered only through goToOverworld and goToAd,
        /// and backToStart and reset jump back to earlier states.
        /// </summary>
        enum State
        {
            LOGO,
            FADE_TO_START,
            PRESS_START,
            MENUS,
            WAIT_FOR_LOADING,
            FADE_TO_OVERWORLD,
            DONE,
            BR_AD
        }

        static State currentState;

        /// <summary>
        /// This value scrolls the background starfield texture down 8 pixels per update, wrapping
        /// every 720.
        /// </summary>
        static int starBgOffset = 0;
        struct Star
        {
            public Rectangle drawRect;
            public int speed;
        };
        static Star[] starList = null;
        /// <summary>
        /// Star sizes come out as 2 to 5 pixels and speeds as 9 or 10, since Random.Next excludes
        /// its upper bound.
        /// </summary>
        static void makeStar(int i, bool initial)
        {
            int size = StaticUtilities.getRNG().Next(2, 6);
            int y;
            // The first fill scatters stars over -320..319 so the screen starts populated.
            // Respawns appear only in -320..-281, just above the top edge.
            if (initial)
                y = StaticUtilities.getRNG().Next(-320, 320);
            else
                y = StaticUtilities.getRNG().Next(-320, -280);
            starList[i].drawRect = new Rectangle(StaticUtilities.getRNG().Next(1280), y, size, size);
            starList[i].speed = StaticUtilities.getRNG().Next(9, 11);
        }

        /// <summary>
        /// This counts updates while the GalratecFlask is off the field; a relaunch happens on the
        /// 301st.
        /// </summary>
        static int galratecOffFieldFrame = 0;
        /// <summary>
        /// The launch side alternates between -20 and 1300, just off the left and right edges of
        /// the 1280-wide screen.
        /// </summary>
        static int galratecLaunchX = -20;
        
        /// <summary>
        /// This stays 0 until START is pressed. It is then set to 1 and grows every update, driving
        /// the logo flash and the fade-out of the press-start text.
        /// </summary>
        static int logoStartAnimFrame = 0;

        /// <summary>
        /// Shared by LOGO, FADE_TO_START and FADE_TO_OVERWORLD, so each of those transitions resets
        /// it to 0.
        /// </summary>
        static int fadeScreenFrame = 0;

        public static void Initialize()
        {
            menus = new MenuObject[3];
            menus[0] = new MenuObjMain();
            menus[1] = new MenuObjStartOrHelp();
            menus[2] = new MenuObjHelpCredits();
        }

        public static void backToStart()
        {
            currentState = State.PRESS_START;
        }

        /// <summary>
        /// Player modes are set from the main menu's selection. A null or unknown string leaves the
        /// previous FieldOfViewHandler mode unchanged.
        /// </summary>
        public static void goToOverworld()
        {
            MusicHandler.stopBackgroundSong(false);
            currentState = State.FADE_TO_OVERWORLD;
            fadeScreenFrame = 0;

            string selectStr = menus[0].getSelected();
            if (selectStr != null)
            {
                switch (selectStr)
                {
                    case "1play":
                        FieldOfViewHandler.setMode(SpaceRendererControls.P1_BOTH_TRIGGERS, SpaceRendererControls.CPU);
                        break;
                    case "1playmaster":
                        FieldOfViewHandler.setMode(SpaceRendererControls.P1_LEFT_STICK, SpaceRendererControls.P1_RIGHT_STICK);
                        // Mastermind puts both ship controls on player one's two sticks.
                        FieldOfViewHandler.isMastermind = true;
                        break;
                    case "2play":
                        FieldOfViewHandler.setMode(SpaceRendererControls.P1_BOTH_TRIGGERS, SpaceRendererControls.P2);
                        break;
                }
            }
            // The actual hand-off happens later: the DONE state in Update chooses between the
            // intro level and the overworld.
            WorldMapHandler.resetOverworldWithSaveLevel();
        }

        /// <summary>
        /// Restarts from the logo. The stars, the GalratecFlask timer and the menus keep their
        /// previous state.
        /// </summary>
        public static void reset()
        {
            currentState = State.LOGO;
            fadeScreenFrame = 0;
        }

        public static void Update(GameTime gameTime)
        {
            // The advert screen replaces all other menu logic until the program exits.
            if (currentState == State.BR_AD)
            {
                BondedRealitiesAdMsg.Update();
                return;
            }
            
            if (currentState == State.LOGO)
            {
                fadeScreenFrame++;
                // The logo runs for 221 updates before save data is loaded. Nothing else, such as
                // the stars or the menus, updates during this time.
                if (fadeScreenFrame > 220)
                {
                    fadeScreenFrame = 0;
                    SaveGameHandler.asyncSaveOrLoadData(true, false);
                    currentState = State.WAIT_FOR_LOADING;
                }
                
                return;
            }

            // NOT LOGO: (main menu)
            starBgOffset = (starBgOffset + 8) % 720;
            // Stars are created lazily on the first non-logo update, and Draw relies on that
            // having happened.
            if (starList == null)
            {
                // create stars
                starList = new Star[25];
                for (int i = 0; i < starList.Length; i++)
                    makeStar(i, true);
            }
            for (int i = 0; i < starList.Length; i++)
            {
                starList[i].drawRect.Y += starList[i].speed;
                // Once a star leaves the bottom of the 720-high screen, it is recycled above the
                // top.
                if (starList[i].drawRect.Y > 720)
                    makeStar(i, false);
            }
            GalratecFlask.Update(gameTime);
            if (!GalratecFlask.AIGetGalratecOnField())
            {
                galratecOffFieldFrame++;
                if (galratecOffFieldFrame > 300)
                {
                    // create a new galratec !
                    galratecOffFieldFrame = 0;
                    // The relaunch height is random in 20..699.
                    GalratecFlask.resetGalratec(galratecLaunchX, StaticUtilities.getRNG().Next(20, 700));
                    if (galratecLaunchX > 0)
                        galratecLaunchX = -20;
                    else
                        galratecLaunchX = 1280 + 20;
                }
            }
            for (int i = 0; i < menus.Length; i++)
                menus[i].Update();

            // After START is pressed, this counter keeps increasing with no upper bound.
            if (logoStartAnimFrame > 0)
                logoStartAnimFrame++;

            // These overlays update in every non-logo state, independent of the switch below.
            ControllerDiagram.Update();
            PlayerTwoJoin.Update();
            MainMenuTrialMsg.Update();

            switch (currentState)
            {
                case State.WAIT_FOR_LOADING:
                    // The screen waits for the platform Guide overlay to close and for the save
                    // handler to finish before fading in and starting the title music.
                    if (!Guide.IsVisible && SaveGameHandler.inDoneState())
                    {
                        currentState = State.FADE_TO_START;
                        MusicHandler.startBackgroundMusic("music-titlescreen");
                    }
                    break;
                case State.FADE_TO_START:
                    fadeScreenFrame++;
                    // The fade-in lasts 31 updates. Draw uses the same counter over 30 for the
                    // black overlay.
                    if (fadeScreenFrame > 30)
                        currentState = State.PRESS_START;
                    break;
                case State.PRESS_START:
                    // Controllers 0 to 3 are polled, and the first with A pressed becomes
                    // players[0]. The inner break stops the controller loop, and the outer break
                    // leaves the switch.
                    for (int i = 0; i <= 3; i++)
                    {
                        PlayerIndex thisIndex = (PlayerIndex)i;
                        if (ButtonHandler.isControllerPressedA(thisIndex, true))
                        {
                            MusicHandler.playSoundEffect("pressstart");
                            ControllerHandler.players[0] = new ButtonHandler(thisIndex);
                            ControllerHandler.players[0].rumbler.startRumble(20, 0.8f, 0.8f);
                            logoStartAnimFrame = 1;
                            currentState = State.MENUS;

                            menus[0].moveOnHere();
                            break;
                        }
                    }
                    break;
                case State.FADE_TO_OVERWORLD:
                    fadeScreenFrame++;
                    // The fade to black completes at 30, but the state holds until 81 updates have
                    // passed.
                    if (fadeScreenFrame > 80)
                    {
                        currentState = State.DONE;
                    }
                    break;
                case State.DONE:
                    // DONE sets GameFlowHandler's state on every update while it lasts. A save
                    // with zero unlocked levels for the chosen mode starts the intro level.
                    if (SaveGameHandler.gameData.getUnlockedLevels(FieldOfViewHandler.isMastermind) == 0)
                    {
                        FieldOfViewHandler.createSpaces(-10);
                        GameFlowHandler.currentState = GameFlowHandler.State.INTRO_LEVEL;
                    }
                    else
                        GameFlowHandler.currentState = GameFlowHandler.State.OVERWORLD;
                    break;
            }
        }

        public static Color textColour = new Color(200, 255, 245);

        public static void Draw(SpriteBatch sb)
        {
            // Nothing is drawn while save data loads.
            if (currentState == State.WAIT_FOR_LOADING)
                return;

            if (currentState == State.LOGO)
            {
                // draw crest
                float alpha = 0f;

                // Crest alpha across the frames: 0 until frame 20, a ramp to 1 by frame 60 (frame
                // 40 gives 0.5), hold until 160, then fade to 0 by 200. From 200 on it stays at
                // the initial 0.
                if (fadeScreenFrame < 20)
                    alpha = 0f;
                else if (fadeScreenFrame < 60)
                    alpha = (fadeScreenFrame - 20) / 40f;
                else if (fadeScreenFrame < 160)
                    alpha = 1f;
                else if (fadeScreenFrame < 200)
                    alpha = 1f - ((fadeScreenFrame - 160) / 40f);

                sb.Draw(WorldSpriteHashtable.GetSprite("mainmenu/welrerix1"),
                    new Rectangle((1280 - 397) / 2, 720 / 4 - 40, 397, 300),
                    Color.White * alpha);
                return;
            }
            if (currentState == State.BR_AD)
            {
                BondedRealitiesAdMsg.Draw(sb);
                return;
            }
            
            // draw stars
            for (int o = -720 + starBgOffset; o < 720; o += 720)
                sb.Draw(WorldSpriteHashtable.GetSprite("background/starfield"), new Rectangle(0, o, 1280, 720), Color.White);
            Color starColour = new Color(130, 170, 210);
            for (int i = 0; i < starList.Length; i++)
            {
                sb.Draw(WorldSpriteHashtable.GetSprite("background/space-star"), starList[i].drawRect, starColour);
                // Each star is also drawn at a second spot, 560 pixels right (wrapping at 1280)
                // and 235 lower, which doubles the visible count. The copy is square, using the
                // width for both sides.
                sb.Draw(WorldSpriteHashtable.GetSprite("background/space-star"), new Rectangle((starList[i].drawRect.X + 560) % 1280, starList[i].drawRect.Y + 235, starList[i].drawRect.Width, starList[i].drawRect.Width), starColour);
            }
            // draw galratec
            GalratecFlask.Draw(sb);

            // draw logo
            sb.Draw(WorldSpriteHashtable.GetSprite("mainmenu/anlogo"),
                new Rectangle(1280 / 2 - 450, 80, 900, 115),
                Color.White);

            // The batch is flushed here so the logo and everything before it are drawn before
            // additive blending starts. Draw therefore expects the caller to have begun the batch.
            sb.End();

            // draw bloom for logo
            sb.Begin(SpriteSortMode.BackToFront, BlendState.Additive);
            Color bloomColour = new Color(70, 150, 90);
            int bloomWidth = 1280;
            // During the first 50 frames after START, the core glow is blended from a pale colour
            // toward its resting colour and shrinks from 2780 wide. For example, frame 10 gives
            // 1280 + 40 × 30 = 2480 wide and 2480 / 1280 × 195 = 377 high.
            if (logoStartAnimFrame > 0)
            {
                if (logoStartAnimFrame < 50)
                {
                    bloomColour = StaticUtilities.colourInterpolation(new Color(200, 255, 220), bloomColour, ((float)logoStartAnimFrame) / 50f);
                    bloomWidth = 1280 + (50 - logoStartAnimFrame) * 30;
                }
                // The outer flash grows 110 pixels per frame, keeping a 130:900 aspect ratio. Its
                // alpha starts dropping by 0.02 per frame after frame 25 and reaches 0 at frame
                // 75.
                int extBloomWidth = 700 + logoStartAnimFrame * 110;
                float extBloomAlpha = 1f;
                if (logoStartAnimFrame > 25)
                {
                    extBloomAlpha -= ((float)(logoStartAnimFrame - 25)) * 0.02f;
                    if (extBloomAlpha < 0f)
                        extBloomAlpha = 0f;
                }

                // The rectangle position is the screen point where the texture's (75, 75) origin
                // lands, so the glow spreads around (640, 140).
                sb.Draw(WorldSpriteHashtable.GetSprite("shield-glow"), new Rectangle(1280 / 2, 140, extBloomWidth, (int)(130f * (((float)extBloomWidth) / 900f))),
                    null, new Color(120, 200, 140) * extBloomAlpha, 0f, new Vector2(75, 75), SpriteEffects.None, 0f);
            }
            sb.Draw(WorldSpriteHashtable.GetSprite("bullethellglow"), new Rectangle(1280 / 2, 140, bloomWidth, (int)(((float)bloomWidth) / 1280f * 195)),
                null, bloomColour, 0f, new Vector2(46, 46), SpriteEffects.None, 0f);

            // The batch is restarted with default settings for the menus and text. Any settings
            // the caller began with are not restored.
            sb.End();
            sb.Begin();

            for (int i = 0; i < menus.Length; i++)
                menus[i].Draw(sb);
            ControllerDiagram.Draw(sb);
            PlayerTwoJoin.Draw(sb);
            MainMenuTrialMsg.Draw(sb);

            // The press-start text is fully visible before START and then fades out over 12
            // frames: frame 6 gives 0.5. In every other state it is drawn at alpha 0.
            float textAlpha = 0f;
            switch (currentState)
            {
                case State.FADE_TO_START:
                case State.PRESS_START:
                    textAlpha = 1f;
                    break;
                case State.MENUS:
                    textAlpha = 1f - logoStartAnimFrame / 12f;
                    if (textAlpha < 0f)
                        textAlpha = 0f;
                    break;
            }
            sb.DrawString(FontHandler.bigText, "Press START on any controller", new Vector2(350, 350), textColour * textAlpha);
            sb.DrawString(FontHandler.smallText, "(C) 2011 Nimbus Forge Games", new Vector2(450, 560), textColour * textAlpha);
            sb.DrawString(FontHandler.smallText, "Created by Alex Marlow", new Vector2(440, 590), textColour * textAlpha);

            switch (currentState)
            {
                case State.FADE_TO_START:
                    // The fade-in overlay goes from black to clear over 30 frames; frame 15 gives
                    // 0.5.
                    LevelLoadingScreen.DrawBlackScreen(sb, 1f - fadeScreenFrame / 30f);
                    break;
                case State.WAIT_FOR_LOADING:
                case State.FADE_TO_OVERWORLD:
                case State.DONE:
                    // The fade to black reaches full opacity at frame 30 and is clamped there for
                    // the rest of the 81-frame wait.
                    float alpha = ((float)fadeScreenFrame) / 30f;
                    if (alpha > 1f)
                        alpha = 1f;
                    LevelLoadingScreen.DrawBlackScreen(sb, alpha);
                    break;
            }
        }

        /// <summary>
        /// This remembers which menu opened help, so goFromHelp returns to the start/help menu or
        /// the help/credits menu accordingly.
        /// </summary>
        static bool helpFromControllerDiagram;
        public static void goToHelp(bool fromControllerDiagram)
        {
            // Each outgoing transition stops the title music, and the matching goFrom method
            // restarts it.
            MusicHandler.stopBackgroundSong(false);
            DetailedHelp.reset();
            GameFlowHandler.currentState = GameFlowHandler.State.HELP;
            helpFromControllerDiagram = fromControllerDiagram;
        }

        public static void goFromHelp()
        {
            MusicHandler.startBackgroundMusic("music-titlescreen");
            if (helpFromControllerDiagram)
            {
                menus[(int)MENUStartHelp].goBackHere();
            }
            else
            {
                menus[(int)MENUHelpCredits].goBackHere();
            }
        }

        public static void goToCredits()
        {
            MusicHandler.stopBackgroundSong(false);
            CreditsScreen.reset();
            GameFlowHandler.currentState = GameFlowHandler.State.CREDITS;
        }

        /// <summary>
        /// Credits always return to the help/credits menu.
        /// </summary>
        public static void goFromCredits()
        {
            MusicHandler.startBackgroundMusic("music-titlescreen");
            menus[(int)MENUHelpCredits].goBackHere();
        }

        /// <summary>
        /// No goFrom counterpart for awardments appears alongside the others here.
        /// </summary>
        public static void goToAwardments()
        {
            MusicHandler.stopBackgroundSong(false);
            AwardmentScreen.reset();
            GameFlowHandler.currentState = GameFlowHandler.State.AWARDMENTS;
        }

        public static void goToChallenge()
        {
            MusicHandler.stopBackgroundSong(false);
            NetworkMarket.SendInvite.reset();
            GameFlowHandler.currentState = GameFlowHandler.State.CHALLENGE;
        }

        /// <summary>
        /// The challenge screen returns to the main menu.
        /// </summary>
        public static void goFromChallenge()
        {
            MusicHandler.startBackgroundMusic("music-titlescreen");
            menus[(int)MENUMain].goBackHere();
        }

        /// <summary>
        /// Only the menu state switches here; GameFlowHandler's state is left as it is.
        /// </summary>
        public static void goToAd()
        {
            BondedRealitiesAdMsg.reset();
            currentState = State.BR_AD;
        }
    }

    /// <summary>
    /// A popup shown when a mode is chosen during the trial, dismissed with B or Back, which
    /// returns to the main menu.
    /// </summary>
    public static class MainMenuTrialMsg
    {
        static bool isShowing = false;

        /// <summary>
        /// Returns whether the trial blocks the choice. Returning true also opens the popup as a
        /// side effect.
        /// </summary>
        public static bool isTrialBlocked()
        {
            if (!GameFlowHandler.inTrial())
                return false;
            isShowing = true;
            return true;
        }

        public static void Update()
        {
            if (!isShowing)
                return;
            if (ControllerHandler.players[0].getIsBOrBackPressed())
            {
                isShowing = false;
                MainMenuHandler.menus[MainMenuHandler.MENUMain].goBackHere();
            }
        }

        public static void Draw(SpriteBatch sb)
        {
            if (!isShowing)
                return;

            // A 600×200 panel centred horizontally at (340, 250), with text and the B-button icon
            // placed relative to its top-left.
            FieldOfViewHandler.drawScreenBackground(sb, new Rectangle(1280 / 2 - 300, 720 / 2 - 110, 600, 200),
                new Color(10, 10, 10), new Color(30, 30, 30));
            sb.DrawString(FontHandler.smallText, "This mode is not available in the trial.", new Vector2(1280 / 2 - 290, 720 / 2 - 110 + 10),
                MainMenuHandler.textColour);
            sb.DrawString(FontHandler.smallText, "Come on, the game is only 80 MSP! \nPurchase it by selecting the \"Buy Now\" " +
                "\noption on the main menu.", new Vector2(1280 / 2 - 290, 720 / 2 - 110 + 65), MainMenuHandler.textColour);

            sb.Draw(WorldSpriteHashtable.GetSprite("button-b"), new Rectangle(1280 / 2 + 270, 720 / 2 - 110 + 170, 40, 40), Color.White);
        }
    }

    // Bonded Realities ad
    public static class BondedRealitiesAdMsg
    {
        /// <summary>
        /// A full-screen advert page reached through goToAd. Any face button, Start or Back on
        /// player one's controller ends the program.
        /// </summary>
        static Color textColour = new Color(150, 240, 190);

        public static void reset()
        {
            // The background texture must be set before resetting the grid scan so the reset uses
            // it.
            GridscanBackground.setBackground("mainmenu/greenbg");
            GridscanBackground.reset();
        }

        public static void Update()
        {
            GridscanBackground.Update();
            
            ButtonHandler p1 = ControllerHandler.players[0];
            // This reads players[0], so a controller must already be assigned through the
            // press-start step.
            if (p1.getIsAPressed() || p1.getIsBOrBackPressed() || p1.getIsStartPressed() || p1.getIsXPressed() || p1.getIsYPressed())
                Game1.shouldExit = true;
        }

        public static void Draw(SpriteBatch sb)
        {
            GridscanBackground.Draw(sb);
            FieldOfViewHandler.drawScreenBackground(sb, new Rectangle(100, 60, 1080, 600), new Color(0, 20, 5), new Color(0, 10, 10));

            sb.Draw(WorldSpriteHashtable.GetSprite("brboxart"), new Rectangle(110, 160, 400, 480), Color.White);

            sb.DrawString(FontHandler.bigText, "Galratec isn't the only game by Nimbus Forge Games!",
                new Vector2(160, 80), Color.White);

            sb.DrawString(FontHandler.smallText, " A hilarious turn-based RPG with bright \n hand-drawn sprites, an acclaimed soundtrack \n and trippy enemies!",
                new Vector2(520, 140), textColour);
            sb.DrawString(FontHandler.smallText, " When four young kids are sent to a different \n world in transformed bodies, help them fight \n off bosses and find their way home!",
                new Vector2(520, 260), textColour);
            sb.DrawString(FontHandler.smallText, " \"A strong theme and plenty of charm\" \n     RPGFan, score 82/100 \n" +
                " \"You'll want to keep playing all week long\" \n     Official Xbox Magazine",
                    new Vector2(520, 380), textColour);

            sb.DrawString(FontHandler.smallText, " Bonded Realities - buy for just 80 MSP \n Look under the \"Role Playing\" genre",
                new Vector2(520, 550), Color.White);
        }
    }
}
