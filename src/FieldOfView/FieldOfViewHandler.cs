/*
 * Runs one level shown as two side-by-side SpaceRenderer panels, from building them through play,
 * an end-of-level results tally and a fade back to the overworld. createSpaces or createHelpSpaces
 * builds the panels. Each frame, Update advances the panels and a ViewState machine: music start,
 * an opening delay, commander dialogue, play, the victory song, shield and bonus tallying, target
 * or hi-score judgment, post-level dialogue, then the fade that sets GameFlowHandler to the
 * overworld. While a pause or disconnect menu is open, the panels and the state machine stand
 * still; only the fade and the pause handling keep running. The one counter endLevelBonusFrame is
 * shared by the intro delay, the results timing, the pause arrow's sway and the fade alpha, so
 * each state resets it to 0 on entry. Initialize and setMode have to be called before
 * createSpaces, because the panels are built from graphicsDev and the stored controllers.
 */
#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;


using SpaceTennis.Worldmap;
using SpaceTennis.LevelObjects;
using SpaceTennis.MainMenu;
#endregion

namespace SpaceTennis.FieldOfView
{
    /// <summary>
    /// All state is static, so only one level view exists at a time, and every call reads and
    /// changes the same panels and counters.
    /// </summary>
    public static class FieldOfViewHandler
    {
        /// <summary>
        /// Both panels use this size; createSpaces and createHelpSpaces put the left one at x 97
        /// and the right one at x 651, both at y 60.
        /// </summary>
        public const int screenWidth = 530;
        public const int screenHeight = 600;
        /// <summary>
        /// When currentLevel equals this, createSpaces turns off the HUD and scrolling, BEGIN waits
        /// 51 frames instead of the controller label, and once the opening dialogue finishes or is
        /// skipped with B the view fades straight out with no gameplay.
        /// </summary>
        public const int INTRO_LEVEL = -10; //fake level value for the...ah, you'll see
        
        /// <summary>
        /// Update moves through these values roughly in numeric order. IN_EXAMPLE is set only by
        /// createHelpSpaces and has no case in Update's switch, so the help view stays in it.
        /// </summary>
        private enum ViewState : int
        {
            START_MUSIC      = 0,
            BEGIN            = 1,
            PRE_DIALOGUE     = 2,
            IN_GAME          = 3,
            IN_EXAMPLE       = 4,
            VICTORY_SONG     = 5, //the song where the victory happens
            VICTORY_STATS    = 6, //calculate the stats
            ADDING_SHIELD    = 7, //add shields to score
            WAIT_BETWEEN_ADD = 8,
            ADDING_TO_SCORE  = 9,
            WAIT_BETWEEN_JUDGMENT = 10,
            TARGET_JUDGMENT       = 11,
            WAIT_FOR_POST_DIALOGUE = 12,
            POST_DIALOGUE          = 13,
            FADE_OUT_TO_OVERWORLD  = 14
        }
        /// <summary>
        /// setBGMusic picks one of these, and playBGMusic starts it when the view leaves
        /// START_MUSIC; NONE starts nothing.
        /// </summary>
        public enum Song : int {
            NONE            = 0,
            SPACE_ROCK      = 1,
            WORMHOLE_CANON  = 2,
            HORIZON         = 3
        }
        
        /// <summary>
        /// Records which side's controller owns the open menu: LEFT or RIGHT after that side
        /// pressed Start, DISCONNECTED after that side's controller stopped reporting as connected.
        /// </summary>
        private enum PauseState : int {
            NOT_PAUSED = 0,
            
            LEFT_PAUSED,
            RIGHT_PAUSED,
            
            LEFT_DISCONNECTED,
            RIGHT_DISCONNECTED
        }

        
        /// <summary>
        /// Null until createSpaces or createHelpSpaces runs, and again after dumpSpaces; Update,
        /// preDraw and Draw check for null before using either panel.
        /// </summary>
        private static SpaceRenderer leftSpace;
        private static SpaceRenderer rightSpace;
        /// <summary>
        /// Read by Update, Draw, updatePause and drawPauseMenu; the state decides which per-frame
        /// logic and overlays run.
        /// </summary>
        private static ViewState currentViewState;

        public static int currentLevel;
        /// <summary>
        /// Changed only through setLevelPixelScroll and by updateScrolling, which lowers it without
        /// letting it go below zero.
        /// </summary>
        private static int levelOffset;


        /// <summary>
        /// Rebuilt by createSpaces and createHelpSpaces; its Update returns how many whole pixels
        /// to scroll this frame.
        /// </summary>
        private static SpaceScrollHandler levelScrollSpeed;
        /// <summary>
        /// Counts frames in VICTORY_SONG; the results screen starts once it passes 110.
        /// </summary>
        private static int   levelFinishedFrame = 0;

        /// <summary>
        /// Copied from setMode into each new panel; the right one also decides whether results,
        /// bonuses and pause checks cover a second player.
        /// </summary>
        private static SpaceRendererControls leftController;
        private static SpaceRendererControls rightController;

        public static GraphicsDevice graphicsDev;
        /// <summary>
        /// Selects which hi-score table the save data reads and writes. setMode sets it back to
        /// false, so a caller wanting true must set it after setMode.
        /// </summary>
        public static bool isMastermind = false;


        /// <summary>
        /// Kept across levels until setBGMusic changes it.
        /// </summary>
        private static Song songToPlay = Song.NONE;

        
        //results page
        private static bool levelFinished = false;
        /// <summary>
        /// Bonus still to be paid out: index 0 is the left panel, index 1 the right.
        /// calculateLevelBonuses fills it, ADDING_SHIELD adds shield points to it, and
        /// ADDING_TO_SCORE drains it into the panel's score.
        /// </summary>
        private static int[] endLevelBonus = new int[2];
        /// <summary>
        /// Holds the saved hi score when the level was cleared before, otherwise the level's
        /// target; judgment raises it if a new hi score is set.
        /// </summary>
        private static int endLevelTargetOrHiScore;
        /// <summary>
        /// "HI SCORE" or "TARGET", matching the number in endLevelTargetOrHiScore.
        /// </summary>
        private static string scoreToBeatLabel;
        /// <summary>
        /// Filled at judgment; a null entry means nothing is drawn under that panel.
        /// </summary>
        private static string[] judgmentLabels = new string[2];
        /// <summary>
        /// Tints the judgment label and its additive glow, per panel.
        /// </summary>
        private static Color[] judgmentLabelCols = new Color[2];
        /// <summary>
        /// Shared frame counter: the intro wait, each results step, the post-dialogue wait, the
        /// pause arrow's sway and the fade alpha all read it, and each state sets it back to 0 as
        /// it starts.
        /// </summary>
        private static int endLevelBonusFrame = 0;
        
        
        //pause menu
        private static PauseState pauseState = PauseState.NOT_PAUSED;
        /// <summary>
        /// Left edge of the pause or disconnect box; startPause's callers put it over the side that
        /// opened the menu.
        /// </summary>
        private static int pauseMenuX = 0;

        /// <summary>
        /// 0 is Continue and 1 is Quit; stopPause sets it back to 0.
        /// </summary>
        private static int pauseMenuSelectedIndex = 0;
        
        /// <summary>
        /// Set to true when play starts and cleared on the first IN_GAME frame the button is not
        /// held; nothing sets it again, so it stays true only if Y is held from the start of play.
        /// checkAwardments reads it.
        /// </summary>
        private static bool yButtonP1 = false; //has player one pressed Y
        /// <summary>
        /// Starts false in one-player mode, because PRE_DIALOGUE sets it from isTwoPlayer.
        /// </summary>
        private static bool yButtonP2 = false; //has player two pressed Y
    
    
    
        //level is negative to tell the renderer that it's the help menu
        public static void createSpaces(int levelNumber)
        {
            // Any Galratec left from the last level is removed before the new panels are built.
            GalratecFlask.destroyGalratec();
            // A pause left open from the last level would otherwise stop the new level's updates.
            pauseState = PauseState.NOT_PAUSED;

            levelFinished = false;
            // The left panel gets true and the right gets false; both take the level number and
            // the controllers setMode stored.
            leftSpace = new SpaceRenderer(new Rectangle(97,  60, screenWidth, screenHeight), graphicsDev, leftController,  true,  levelNumber);
            rightSpace = new SpaceRenderer(new  Rectangle(651, 60, screenWidth, screenHeight), graphicsDev, rightController, false, levelNumber);
            // START_MUSIC lasts one frame: the next Update starts the music and moves on to BEGIN.
            currentViewState = ViewState.START_MUSIC;

            // The judgment step calls reset again with false for currentLevel when a player clears
            // the level.
            CommanderDialogue.reset(levelNumber, true);
            
            currentLevel = levelNumber;
            if (levelNumber == INTRO_LEVEL)
            {
                levelScrollSpeed = new SpaceScrollHandler(0,0,0);
                leftSpace.hasHUD = false;
                rightSpace.hasHUD = false;
                
                // The intro's BEGIN state counts this up to its 51-frame wait.
                endLevelBonusFrame = 0;
            }
            else
            {
                // BEGIN waits until the left panel's controllerLabelFrame is back to 0, so the
                // label has to be restarted here for each new level.
                leftSpace.resetForControllerLabel();
                rightSpace.resetForControllerLabel();

                // Both speeds grow with the level and the maximum is capped at 2.5. Level 3 gives
                // 1.90 to 2.25; level 6 gives 2.05, with a maximum of 2.55 cut to 2.5.
                float levelMinSpeed = 1.75f + 0.05f*levelNumber;
                float levelMaxSpeed = 1.95f + 0.10f*levelNumber;
                if (levelMaxSpeed > 2.5f)
                    levelMaxSpeed = 2.5f;
                levelScrollSpeed = new SpaceScrollHandler(levelMinSpeed,
                                                          0.33333333e-3f, //collision every 50 pixels
                                                          levelMaxSpeed);
            }
        }

        public static void createHelpSpaces()
        {
            GalratecFlask.destroyGalratec();
            
            // IN_EXAMPLE has no branch in Update and updatePause acts only in IN_GAME, so the help
            // view runs the panels and Galratec with no dialogue, results or pause menu.
            currentViewState = ViewState.IN_EXAMPLE;
            pauseState = PauseState.NOT_PAUSED;

            // The help view runs both panels as CPU with level -1 and no scrolling; only the left
            // ship starts with the Galratec.
            leftSpace = new SpaceRenderer(new Rectangle(97,  60, screenWidth, screenHeight), graphicsDev, SpaceRendererControls.CPU,  true,  -1);
            rightSpace = new SpaceRenderer(new  Rectangle(651, 60, screenWidth, screenHeight), graphicsDev, SpaceRendererControls.CPU, false, -1);

            levelFinished = false;
            // Zero speeds, so updateScrolling would never move levelOffset here.
            levelScrollSpeed = new SpaceScrollHandler(0, 0, 0);
            leftSpace.setShipHasGalratec(true);
        }

        /// <summary>
        /// Update, preDraw and Draw all skip null panels, so after this call they do no panel work
        /// until the next create call.
        /// </summary>
        public static void dumpSpaces()
        {
            leftSpace = null;
            rightSpace = null;
        }
        
        /// <summary>
        /// Call once per frame, after one of the create methods has built the panels.
        /// </summary>
        public static void Update(GameTime gameTime)
        {
            // While a menu is open, the panels, Galratec, shields and the state machine all stop,
            // which freezes play.
            if (pauseState == PauseState.NOT_PAUSED)
            {
                if (leftSpace != null)
                    leftSpace.Update(gameTime);
                if (rightSpace != null)
                    rightSpace.Update(gameTime);

                GalratecFlask.Update(gameTime);

                ShieldPainter.Update();

                switch (currentViewState)
                {
                    // Runs for just one frame, so the music is started once per level.
                    case ViewState.START_MUSIC:
                        playBGMusic();

                        currentViewState = ViewState.BEGIN;
                        break;
                    
                    // Waits 51 frames on the intro level; other levels wait until the left panel's
                    // controller label has counted down to 0.
                    case ViewState.BEGIN:
                        if (currentLevel == INTRO_LEVEL)
                        {
                            endLevelBonusFrame++;
                            if (endLevelBonusFrame > 50)
                                currentViewState = ViewState.PRE_DIALOGUE;
                        }
                        else
                        {
                            if (leftSpace.controllerLabelFrame == 0)
                                currentViewState = ViewState.PRE_DIALOGUE;
                        }
                        break;
                    
                    case ViewState.PRE_DIALOGUE:
                        // Advanced only in this state and in POST_DIALOGUE, so the dialogue stands
                        // still in every other state.
                        CommanderDialogue.Update(gameTime);
                        if (CommanderDialogue.isDone())
                        {
                            if (currentLevel == INTRO_LEVEL)
                            {
                                endLevelBonusFrame = 0;
                                currentViewState = ViewState.FADE_OUT_TO_OVERWORLD;
                                // The intro level plays no gameplay; once the dialogue ends it
                                // goes straight to the fade.
                                SpaceTennis.Audio.MusicHandler.stopBackgroundSong(false);

                            }
                            else
                            {
                                // Flags start true and are cleared in IN_GAME once Y is released;
                                // a flag still true at judgment earns Y_DID_I_DO_THAT.
                                yButtonP1 = true;
                                yButtonP2 = isTwoPlayer();

                            
                                // The left ship always starts play holding the Galratec.
                                leftSpace.setShipHasGalratec(true);
                                currentViewState = ViewState.IN_GAME;
                            }
                        }
                        // Checked after the dialogue update, so a B or Back press also skips on
                        // the frame the dialogue ends; only player one's controller is read.
                        if (currentLevel == INTRO_LEVEL)
                        {
                            if (ControllerHandler.players[0].getIsBOrBackPressed())
                            {
                                endLevelBonusFrame = 0;
                                currentViewState = ViewState.FADE_OUT_TO_OVERWORLD;
                                SpaceTennis.Audio.MusicHandler.stopBackgroundSong(false);
                            }
                        }
                        break;

                    case ViewState.IN_GAME:
                        // Clears each flag the first frame its Y button is not held; once cleared,
                        // nothing sets it back in this level.
                        if (yButtonP1 && !ControllerHandler.players[0].getIsYHeld())
                            yButtonP1 = false;
                        if (yButtonP2 && !ControllerHandler.players[1].getIsYHeld())
                            yButtonP2 = false;

                        updateScrolling(gameTime);
                        break;

                    // setLevelFinished puts the view in this state. Scrolling goes on while the
                    // win song plays for 111 frames.
                    case ViewState.VICTORY_SONG:
                        updateScrolling(gameTime);

                        ++levelFinishedFrame;
                        if (levelFinishedFrame > 110)
                            currentViewState = ViewState.VICTORY_STATS;
                        break;

                    // Every results step keeps scrolling and hands its timing to
                    // updateResultsScreen.
                    case ViewState.VICTORY_STATS:
                    case ViewState.ADDING_SHIELD:
                    case ViewState.WAIT_BETWEEN_ADD:
                    case ViewState.ADDING_TO_SCORE:
                    case ViewState.WAIT_BETWEEN_JUDGMENT:
                    case ViewState.TARGET_JUDGMENT:
                        updateScrolling(gameTime);
                        updateResultsScreen();
                        break;

                    // Judgment calls CommanderDialogue.reset again only on a clear. If isDone is
                    // true here, the view fades out with no post-level dialogue; otherwise it
                    // waits 61 frames and then shows the dialogue.
                    case ViewState.WAIT_FOR_POST_DIALOGUE:
                        if (CommanderDialogue.isDone())
                        {
                            endLevelBonusFrame = 0;
                            currentViewState = ViewState.FADE_OUT_TO_OVERWORLD;
                        }
                        else
                        {
                            endLevelBonusFrame++;
                            if (endLevelBonusFrame > 60)
                                currentViewState = ViewState.POST_DIALOGUE;
                        }
                        break;

                    case ViewState.POST_DIALOGUE:
                        CommanderDialogue.Update(gameTime);
                        if (CommanderDialogue.isDone())
                        {
                            endLevelBonusFrame = 0;
                            currentViewState = ViewState.FADE_OUT_TO_OVERWORLD;
                        }
                        break;
                }
            }
            // Runs even while paused. Choosing Quit in the pause menu sets the fade without
            // closing the pause, and the fade's last step in updateResultsScreen closes it.
            if (currentViewState == ViewState.FADE_OUT_TO_OVERWORLD)
                updateResultsScreen();
            
            // Runs whether or not a menu is open, so an open menu can take input and close.
            updatePause();
        }

        /// <summary>
        /// levelOffset is only lowered when it can take the full step, so it never goes negative.
        /// An offset of 3 with a 5-pixel step stays 3.
        /// </summary>
        private static void updateScrolling(GameTime gameTime)
        {
            //this will slide our "camera" to the right or left
            int scrollPixels = levelScrollSpeed.Update(gameTime);
            if (levelOffset >= scrollPixels)
                levelOffset -= scrollPixels;
        }   
     
        /// <summary>
        /// Runs the panels' own preDraw ahead of Draw, skipping a panel that is null.
        /// </summary>
        public static void preDraw(SpriteBatch sb)
        {
            if (leftSpace != null)
                leftSpace.preDraw(sb);
            if (rightSpace != null)
                rightSpace.preDraw(sb);
        }
        /// <summary>
        /// Draw order sets what ends up on top: panels, Galratec, the Galratec timer, the pause
        /// menu, then the dialogue, results or fade overlay.
        /// </summary>
        public static void Draw(SpriteBatch sb)
        {
            if (leftSpace != null)
                leftSpace.Draw(sb);
            if (rightSpace != null)
                rightSpace.Draw(sb);
            
            GalratecFlask.Draw(sb);
            //draw the galratec timer
            Point galratecPosition = new Point(-1, -1);
            if (leftSpace != null && leftSpace.getShipHasGalratec())
            {
                Rectangle galratecRect = leftSpace.getShipCollisionRect(true);
                // Centre of the ship's collision rectangle, so the timer follows that ship.
                galratecPosition.X = galratecRect.X + galratecRect.Width / 2;
                galratecPosition.Y = galratecRect.Y + galratecRect.Height / 2;
            }
            else if (rightSpace != null && rightSpace.getShipHasGalratec())
            {
                Rectangle galratecRect = rightSpace.getShipCollisionRect(true);
                galratecPosition.X = galratecRect.X + galratecRect.Width / 2;
                galratecPosition.Y = galratecRect.Y + galratecRect.Height / 2;
            }
            // X stays -1 only when neither ship has the Galratec; the left ship is checked first.
            if (galratecPosition.X != -1)
                GalratecTimer.Draw(sb, new Rectangle(galratecPosition.X - 60, galratecPosition.Y - 65, 120, 120));
            
            //draw the pause pages
            drawPauseMenu(sb);

            //draw commander dialogue
            switch (currentViewState)
            {
                case ViewState.PRE_DIALOGUE:
                case ViewState.POST_DIALOGUE:
                    CommanderDialogue.Draw(sb);
                    // On the intro level only, a B-button "Skip" hint matches the skip check in
                    // Update.
                    if (currentViewState == ViewState.PRE_DIALOGUE && currentLevel == INTRO_LEVEL)
                    {
                        sb.Draw(   WorldSpriteHashtable.GetSprite("button-b"), 
                                new Rectangle(100,70,40,40),
                                Color.White);
                        sb.DrawString(FontHandler.smallText, "Skip", new Vector2(150, 75),Color.Black);
                    }
                    break;
                    
                case ViewState.VICTORY_STATS:
                case ViewState.ADDING_SHIELD:
                case ViewState.WAIT_BETWEEN_ADD:
                case ViewState.ADDING_TO_SCORE:
                case ViewState.WAIT_BETWEEN_JUDGMENT:
                case ViewState.TARGET_JUDGMENT:
                    drawResultsScreen(sb);
                    break;

                case ViewState.FADE_OUT_TO_OVERWORLD:
                    // The counter grows by one each fade frame, so the screen is fully black at
                    // frame 55 (frame 22 gives 0.4). updateResultsScreen moves to the overworld
                    // only after frame 110, so the black holds for about 55 frames.
                    float alpha = Math.Min(1.0f, endLevelBonusFrame/55.0f);
                    SpaceTennis.Worldmap.LevelLoadingScreen.DrawBlackScreen(sb, alpha);
                    break;
            }
        }

        
        public static SpaceRenderer getLeftSpace()
        {
            return leftSpace;
        }
        public static SpaceRenderer getRightSpace()
        {
            return rightSpace;
        }

        /// <summary>
        /// True from createSpaces until play begins, that is during START_MUSIC, BEGIN and
        /// PRE_DIALOGUE.
        /// </summary>
        public static bool getStartingLevel()
        {
            return currentViewState == ViewState.BEGIN || 
                   currentViewState == ViewState.START_MUSIC ||
                   currentViewState == ViewState.PRE_DIALOGUE;
        }
        /// <summary>
        /// Current camera offset in pixels; updateScrolling lowers it, and setLevelPixelScroll can
        /// set it directly.
        /// </summary>
        public static int getLevelPixelScroll()
        {
            return levelOffset;
        }
        public static void setLevelPixelScroll(int offset)
        {
            levelOffset = offset;
        }
        

        //graphics are set here by the game, not by the field of view library
        public static void Initialize(GraphicsDevice graphics)
        {
            graphicsDev = graphics;
        }
       
        /// <summary>
        /// The parameters share their names with the panel fields but are controller modes: they
        /// are stored for the next createSpaces and for isTwoPlayer, and do not touch panels
        /// already built.
        /// </summary>
        public static void setMode(SpaceRendererControls leftSpace, SpaceRendererControls rightSpace)
        {
            isMastermind = false;
            leftController = leftSpace;
            rightController = rightSpace;
        }
        /// <summary>
        /// Only P2 on the right counts as two-player; any other right-side mode, such as CPU, does
        /// not.
        /// </summary>
        public static bool isTwoPlayer()
        {
            return rightController == SpaceRendererControls.P2;
        }
        public static void setBGMusic(Song song)
        {
            songToPlay = song;
        }
        /// <summary>
        /// With Song.NONE no case matches, and no music is started.
        /// </summary>
        private static void playBGMusic()
        {
            switch (songToPlay)
            {
                case Song.SPACE_ROCK:
                    SpaceTennis.Audio.MusicHandler.startBackgroundMusic("levelbg-future-toys");
                    break;

                case Song.WORMHOLE_CANON:
                    SpaceTennis.Audio.MusicHandler.startBackgroundMusic("levelbg-canon");
                    break;
                
                case Song.HORIZON:
                    SpaceTennis.Audio.MusicHandler.startBackgroundMusic("levelbg-freeway");
                    break;
            }
        }
        
        /// <summary>
        /// Only the first call counts: levelFinished guards it, so later calls do nothing until
        /// createSpaces clears the flag.
        /// </summary>
        public static void setLevelFinished()
        {
            if (levelFinished)
                return;
            levelFinished = true;


            // The background song is stopped before the finish song plays so the two do not
            // overlap.
            Audio.MusicHandler.stopBackgroundSong(true);
            
            SpaceTennis.Audio.MusicHandler.playSoundEffect("levelfinish-song");
            currentViewState = ViewState.VICTORY_SONG;
            levelFinishedFrame = 0;

            // Bonuses and the number to beat are worked out now, before VICTORY_STATS starts
            // drawing them.
            calculateLevelBonuses();
            endLevelBonusFrame = 0;
        }
        public static bool getLevelFinished()
        {
            return levelFinished;
        }
        /// <summary>
        /// Starts each human player's bonus at 40000 halved once per death or miss. 0 gives 40000,
        /// 1 gives 20000, 3 gives 5000, 4 gives 2500, and 5 or more give 0.
        /// </summary>
        private static void calculateLevelBonuses()
        {
            for (int i = 0; i < 2; i++)
            {
                // With a CPU on the right, only the left panel gets a bonus; the right entry is
                // zeroed and the loop ends.
                if (i == 1 && rightController == SpaceRendererControls.CPU)
                {
                    endLevelBonus[i] = 0;
                    break;
                }
                
                SpaceRenderer space;
                if (i == 0)
                    space = getLeftSpace();
                else
                    space = getRightSpace();

                // Deaths and misses count the same here; checkAwardments gets the same sum as its
                // oopsies.
                int ddooy = space.statDeaths + space.statMisses;
                if (ddooy <= 4)
                    endLevelBonus[i] = 40000 / (int)Math.Pow(2,ddooy); //you get 40000 points if you don't miss or blow up, and you halve the award for everything you screw up. This means you never get 0, and if you miss a couple times and then play through the rest of the game perfectly, you get a consolation prize.
                else
                    endLevelBonus[i] = 0;
            }


            // A level cleared before is judged against its saved hi score; a first attempt is
            // judged against the level's target.
            if (WorldMapHandler.levelPreviouslyCleared())
            {
                endLevelTargetOrHiScore = SaveGameHandler.gameData.getHiScore(isMastermind, currentLevel);
                scoreToBeatLabel = "HI SCORE";
            }
            else
            {
                endLevelTargetOrHiScore = LevelPreviewHandler.getTargetForLevel(currentLevel);
                scoreToBeatLabel = "TARGET";
            }
        }

        /// <summary>
        /// Draws a results box for each human panel; with a CPU on the right only the left box is
        /// drawn. Numbers come from the panels and from the values the results steps keep changing,
        /// so the tally shows as it runs.
        /// </summary>
        private static void drawResultsScreen(SpriteBatch sb)
        {
            int numScreens = 2;
            if (rightController == SpaceRendererControls.CPU)
                numScreens = 1;
                
            for (int i = 0; i < numScreens; i++)
            {
                int xPosition;
                SpaceRenderer space;
                if (i == 0)
                {
                    xPosition = 150;
                    space = getLeftSpace();
                }
                else
                {
                    xPosition = 700;
                    space = getRightSpace();
                }

                Color textCol = new Color(180, 235, 225);

                // The 420-pixel-wide box fixes the centre at xPosition + 210 that the judgment
                // label and glow use.
                drawScreenBackground(sb, new Rectangle(xPosition, 150, 420, 440), new Color(10, 10, 10), new Color(30, 30, 30));
                
                sb.DrawString(FontHandler.smallText, "RESULTS", new Vector2(xPosition+145, 155), textCol);
                

                sb.DrawString(FontHandler.smallText, "Deaths",  new Vector2(xPosition + 10, 190), textCol);
                DigitPainter.drawNumber(sb, new Point(xPosition + 380, 190), space.statDeaths, textCol);

                sb.DrawString(FontHandler.smallText, "Misses",  new Vector2(xPosition + 10, 240), textCol);
                DigitPainter.drawNumber(sb, new Point(xPosition + 380, 240), space.statMisses, textCol);
                
                sb.DrawString(FontHandler.smallText, "Bonus",   new Vector2(xPosition + 10, 310), textCol);
                DigitPainter.drawNumber(sb, new Point(xPosition + 380, 310), endLevelBonus[i], textCol);


                sb.DrawString(FontHandler.smallText, "TOTAL",   new Vector2(xPosition + 10, 400), textCol);
                // The TOTAL and score-to-beat numbers sit 35 pixels below their labels, on their
                // own lines.
                DigitPainter.drawNumber(sb, new Point(xPosition + 380, 435), space.score, textCol);
                
                sb.DrawString(FontHandler.smallText, scoreToBeatLabel,              new Vector2(xPosition + 10,480), textCol);
                DigitPainter.drawNumber(sb, new Point(xPosition + 380, 515), endLevelTargetOrHiScore, textCol);

                if (currentViewState == ViewState.TARGET_JUDGMENT)
                {
                    // Shows once judgment has run 100 frames, the same point at which player one's
                    // A press is accepted; only the left box shows it, because only player one can
                    // advance.
                    if (i == 0 && endLevelBonusFrame >= 100)
                    {
                        sb.Draw(WorldSpriteHashtable.GetSprite("button-a"), 
                                new Rectangle(xPosition + 400, 570, 40, 40), 
                                Color.White);
                    }
                    
                    if (judgmentLabels[i] != null)
                    {
                        // Hides the label on frames 21 to 39 and 61 to 79 of judgment, so it
                        // flashes twice and then stays lit.
                        if ((endLevelBonusFrame <= 20 || endLevelBonusFrame >= 40) && 
                            (endLevelBonusFrame <= 60 || endLevelBonusFrame >= 80))
                        {
                            // The measured size centres the text in the box and sets the size of
                            // the glow behind it.
                            Vector2 eggFeet = FontHandler.bigText.MeasureString(judgmentLabels[i]);
                            sb.DrawString(FontHandler.bigText, judgmentLabels[i], 
                                          new Vector2(xPosition + 210 - eggFeet.X / 2, 570), 
                                          judgmentLabelCols[i]);
                                          
                            // The additive glow needs its own batch. After it the batch is
                            // restarted with default settings, so the caller must have a batch
                            // begun, and any custom Begin settings it used are not kept.
                            sb.End();
                            sb.Begin(SpriteSortMode.BackToFront, BlendState.Additive);
                            sb.Draw(WorldSpriteHashtable.GetSprite("bullethellglow"),
                                    new Rectangle(xPosition + 210, 590, (int)(eggFeet.X * 1.8f), (int)(eggFeet.Y * 1.6f)), 
                                    null, 
                                    judgmentLabelCols[i]*0.65f, 
                                    0,
                                    new Vector2(46, 47),
                                    SpriteEffects.None,
                                    0);
                            sb.End();
                            sb.Begin();
                        }                    
                    }
                }
            }
        }

        /// <summary>
        /// Adds one to the counter before the state check, so each threshold below counts the
        /// frames since that state set the counter to 0.
        /// </summary>
        private static void updateResultsScreen()
        {
            endLevelBonusFrame++;
            switch (currentViewState)
            {
                case ViewState.VICTORY_STATS:
                    // The stats stay up for 46 frames before the shield tally starts.
                    if (endLevelBonusFrame > 45)
                    {
                        endLevelBonusFrame = 0;
                        currentViewState = ViewState.ADDING_SHIELD;
                    }
                    break;

                // Each frame moves up to 2 shield units per human panel into its bonus at 100
                // points each. A battery of 5 empties over 3 frames (2, 2, 1) and adds 500.
                case ViewState.ADDING_SHIELD:
                    for (int i = 0; i < 2; i++)
                    {
                        if (i == 1 && rightController == SpaceRendererControls.CPU)
                            break;
                            
                        SpaceRenderer space;
                        if (i == 0)
                            space = getLeftSpace();
                        else
                            space = getRightSpace();

                        if (space.shieldBattery > 0)
                        {
                            int shieldAmmount = Math.Min(space.shieldBattery, 2);
                            space.shieldBattery -= shieldAmmount;
                            endLevelBonus[i] += shieldAmmount*100;
                        }
                    }
                    // The blip plays on odd frames only, every other frame.
                    if (endLevelBonusFrame % 2 == 1)
                        SpaceTennis.Audio.MusicHandler.playSoundEffect("scoreblip");
                
                    // Moves on only when every human panel's shield battery is empty; with a CPU
                    // on the right, the right battery is ignored.
                    if (leftSpace.shieldBattery == 0 && (rightController == SpaceRendererControls.CPU || rightSpace.shieldBattery == 0))
                    {
                        endLevelBonusFrame = 0;
                        currentViewState = ViewState.WAIT_BETWEEN_ADD;
                    }
                    break;

                case ViewState.WAIT_BETWEEN_ADD:
                    // A 61-frame pause between the shield tally and the score tally.
                    if (endLevelBonusFrame > 60)
                    {
                        endLevelBonusFrame = 0;
                        currentViewState = ViewState.ADDING_TO_SCORE;
                    }
                    break;
                // Each frame moves up to 500 bonus points per human panel into that panel's score.
                // A 20500 bonus takes 41 frames, the last paying 500 like the others.
                case ViewState.ADDING_TO_SCORE:
                    for (int i = 0; i < 2; i++)
                    {
                        if (i == 1 && rightController == SpaceRendererControls.CPU)
                            break;
                        
                        SpaceRenderer space;
                        if (i == 0)
                            space = getLeftSpace();
                        else
                            space = getRightSpace();

                        if (endLevelBonus[i] > 0)
                        {
                            int bonusAmmount = Math.Min(endLevelBonus[i], 500);
                            endLevelBonus[i] -= bonusAmmount;
                            space.score += bonusAmmount;
                        }
                    }

                    if (endLevelBonusFrame % 2 == 1)
                        SpaceTennis.Audio.MusicHandler.playSoundEffect("scoreblip");
                        
                    // Waits until every human bonus reaches 0, checked the same way as the shield
                    // step.
                    if (endLevelBonus[0] == 0 && (rightController == SpaceRendererControls.CPU || endLevelBonus[1] == 0))
                    {
                        endLevelBonusFrame = 0;
                        currentViewState = ViewState.WAIT_BETWEEN_JUDGMENT;
                    }
                    break;

                case ViewState.WAIT_BETWEEN_JUDGMENT:
                {
                    // After a 41-frame wait, every human panel is judged at once, and the labels,
                    // hi scores, awardments and sound are settled in this one frame.
                    if (endLevelBonusFrame > 40)
                    {
                        endLevelBonusFrame = 0;
                        currentViewState = ViewState.TARGET_JUDGMENT;

                        bool wasLevelCleared = false;
                        string sounderName = null;
                        for (int i = 0; i < 2; i++)
                        {
                            SpaceRenderer space;
                            if (i == 0)
                                space = getLeftSpace();
                            else
                                space = getRightSpace();

                            // CPU panels get no judgment, and their judgmentLabels entry stays as
                            // it was.
                            if (space.getController() != SpaceRendererControls.CPU)
                            {
                                // Replay of a cleared level: there is no pass or fail, only a
                                // chance at a new hi score.
                                if (WorldMapHandler.levelPreviouslyCleared())
                                {
                                    SpaceRenderer spaceOther;
                                    if (i == 0)
                                        spaceOther = getRightSpace();
                                    else
                                        spaceOther = getLeftSpace();

                                    // In two-player mode only the player with the higher score, or
                                    // either player on a tie, can set a new hi score; a panel that
                                    // does not set one shows no label.
                                    judgmentLabels[i] = null;
                                    if (spaceOther.getController() == SpaceRendererControls.CPU || space.score >= spaceOther.score) //if one of you died - not really caring about the semantics of context-free unknowables
                                    {
                                        if (space.score > endLevelTargetOrHiScore)
                                        {
                                            SaveGameHandler.gameData.setHiScore(isMastermind, currentLevel, space.score);
                                            endLevelTargetOrHiScore = space.score;
                                            
                                            judgmentLabels[i] = "NEW HI SCORE";
                                            judgmentLabelCols[i] = new Color(210, 195, 40);
                                            sounderName = "levelfinish-win";
                                       }
                                    }
                                    // Awardments are checked for every human player on a replay,
                                    // whether or not they beat the hi score.
                                    checkAwardments(space.score, space.statDeaths + space.statMisses);
                                }
                                else
                                {
                                    // First attempt: reaching the target counts as a clear, and
                                    // one player clearing is enough for wasLevelCleared.
                                    if (space.score >= endLevelTargetOrHiScore)
                                    {
                                        wasLevelCleared = true;
                                        // Gives the post-level dialogue a fresh start for
                                        // WAIT_FOR_POST_DIALOGUE.
                                        CommanderDialogue.reset(currentLevel, false);

                                        // The hi score is written only if this run beats what was
                                        // saved before.
                                        if (space.score > SaveGameHandler.gameData.getHiScore(isMastermind, currentLevel))
                                        {
                                            SaveGameHandler.gameData.setHiScore(isMastermind, currentLevel, space.score);
                                        }
                                        
                                        judgmentLabels[i] = "CLEARED";
                                        judgmentLabelCols[i] = new Color(60,200,80);
                                        sounderName = "levelfinish-win";
                                        // Awardments are checked only on a clear; a fail awards
                                        // nothing.
                                        checkAwardments(space.score, space.statDeaths + space.statMisses);
                                    }
                                    else
                                    {
                                        judgmentLabels[i] = "FAILED";
                                        judgmentLabelCols[i] = new Color(210, 60, 60);
                                        // The lose sound is only a fallback: a win from either
                                        // panel, even the later right one, replaces it.
                                        if (sounderName == null)
                                            sounderName = "levelfinish-lose";
                                    }
                                }
                            }
                        }
                        if (sounderName != null)
                            SpaceTennis.Audio.MusicHandler.playSoundEffect(sounderName);
                        
                        //if the level is cleared, increase the player's number of levels cleared in their save data... and by that I also mean make sure they don't unlock it again if it's already cleared
                        WorldMapHandler.resetOverworld(wasLevelCleared, true);
                    }
                    break;
                }

                case ViewState.TARGET_JUDGMENT:
                    // Only player one's A button advances, and only after 100 frames, when the A
                    // prompt appears.
                    if (endLevelBonusFrame >= 100 && ControllerHandler.players[0].getIsAPressed())
                    {
                        endLevelBonusFrame = 0;
                        currentViewState = ViewState.WAIT_FOR_POST_DIALOGUE;
                    }
                    break;

                case ViewState.FADE_OUT_TO_OVERWORLD:
                    // The switch comes after 111 fade frames, well after the screen is fully black
                    // at frame 55.
                    if (endLevelBonusFrame > 110)
                    {
                        // A Quit from the pause menu leaves pauseState set, so it is cleared here
                        // before leaving.
                        if (pauseState != PauseState.NOT_PAUSED)
                            stopPause();
                        
                        // Silences the Galratec warning and the fire horn so neither plays on in
                        // the overworld.
                        GalratecTimer.setWarningVolume(0.0f);
                        FireHornSoundEffectModule.stopSound();
                        GameFlowHandler.currentState = GameFlowHandler.State.OVERWORLD;
                    }
                    break;
            }
        }
        
        /// <summary>
        /// The score thresholds add up, so a score of 450000 gets THREEBIE and FOUR_SCORE. oopsies
        /// is deaths plus misses.
        /// </summary>
        private static void checkAwardments(int score, int oopsies)
        {
            if (score >= 300000)
                AwardmentHandler.giveAwardment(Awardment.THREEBIE);
            if (score >= 400000)
                AwardmentHandler.giveAwardment(Awardment.FOUR_SCORE);
            if (score >= 500000)
                AwardmentHandler.giveAwardment(Awardment.HIGH_FIVE);
            if (score >= 600000)
                AwardmentHandler.giveAwardment(Awardment.SING_A_SONG_OF_SIX);
            
            
            if (oopsies == 0)
                AwardmentHandler.giveAwardment(Awardment.I_WILL_SURVIVE);
            
            // One player still holding Y from the start of play is enough for both to get it.
            if (yButtonP1 || yButtonP2)
                AwardmentHandler.giveAwardment(Awardment.Y_DID_I_DO_THAT);
            
            
            // Checks the saved hi scores of levels 0 to 7 in the current mode. The judgment code
            // saves any new hi score before calling here, so this run counts.
            bool gotStraightA = true;
            for (int i = 0; i < 8; i++)
            {
                if (SaveGameHandler.gameData.getHiScore(isMastermind, i) < 400000)
                {
                    gotStraightA = false;
                    break;
                }
            }
            if (gotStraightA)
                AwardmentHandler.giveAwardment(Awardment.STRAIGHT_A);
        }
        

        /// <summary>
        /// Runs every frame, paused or not, but does nothing during the fade, so no menu can open
        /// or take input while leaving the level.
        /// </summary>
        private static void updatePause()
        {
            if (currentViewState == ViewState.FADE_OUT_TO_OVERWORLD)
                return;
            
            ButtonHandler leftHandler = null, rightHandler = null;
            
            if (leftSpace != null)
                leftHandler = leftSpace.getControllerHandler();
            if (rightSpace != null)
                rightHandler = rightSpace.getControllerHandler();
            
            switch (pauseState)
            {
                case PauseState.NOT_PAUSED:
                    // A menu can only open during play, never during dialogue or results.
                    if (currentViewState != ViewState.IN_GAME)
                        return;
                    
                    // Checked in priority order: left Start, right Start, left disconnect, right
                    // disconnect. Only the first match opens a menu, and it sets the box's x
                    // position over that side.
                    if (leftHandler != null && leftHandler.getIsStartPressed())
                    {
                        pauseMenuX = 200;
                        startPause(PauseState.LEFT_PAUSED);
                    }
                    else if (rightHandler != null && rightHandler.getIsStartPressed())
                    {
                        pauseMenuX = 750;
                        startPause(PauseState.RIGHT_PAUSED);
                    }
                    else if (leftHandler != null && !leftHandler.controllerIsConnected())
                    {
                        pauseMenuX = 130;
                        startPause(PauseState.LEFT_DISCONNECTED);
                    }
                    else if (rightHandler != null && !rightHandler.controllerIsConnected())
                    {
                        pauseMenuX = 680;
                        startPause(PauseState.RIGHT_DISCONNECTED);
                    }
                    break;
                
                case PauseState.LEFT_PAUSED:
                    // Only the controller that opened the menu can use it.
                    reallyUpdatePause(leftHandler);
                    break;
                case PauseState.RIGHT_PAUSED:
                    reallyUpdatePause(rightHandler);
                    break;
                
                case PauseState.LEFT_DISCONNECTED:
                    updateDisconnect(leftHandler);
                    break;
                case PauseState.RIGHT_DISCONNECTED:
                    updateDisconnect(rightHandler);
                    break;
            }
        }

        /// <summary>
        /// Counts up the shared frame counter so the selection arrow sways.
        /// </summary>
        private static void reallyUpdatePause(ButtonHandler buttonHandler)
        {
            endLevelBonusFrame++;

            if (buttonHandler == null)
                return;
            
            if (buttonHandler.getIsStartPressed() || buttonHandler.getIsBOrBackPressed())
            {
                SpaceTennis.Audio.MusicHandler.playSoundEffect("andmenuback");
                stopPause();
            }
            else if (buttonHandler.getIsDownPressed())
            {
                SpaceTennis.Audio.MusicHandler.playSoundEffect("andmenuhover");
                // Down and Up both wrap between the two items: down from Quit goes to Continue,
                // and up from Continue goes to Quit.
                pauseMenuSelectedIndex = (pauseMenuSelectedIndex + 1) % 2;
            }
            else if (buttonHandler.getIsUpPressed())
            {
                SpaceTennis.Audio.MusicHandler.playSoundEffect("andmenuhover");
                
                pauseMenuSelectedIndex--;
                if (pauseMenuSelectedIndex < 0)
                    pauseMenuSelectedIndex = 1;
            }
            else if (buttonHandler.getIsAPressed())
            {
                switch (pauseMenuSelectedIndex)
                {
                    //continue
                    case 0:
                        SpaceTennis.Audio.MusicHandler.playSoundEffect("andmenuback");
                        stopPause();
                        break;
                    
                    //go to map
                    case 1:
                        // Quit leaves the pause open and starts the fade; Update keeps everything
                        // frozen while the fade runs, and the fade's last step closes the pause.
                        SpaceTennis.Audio.MusicHandler.stopBackgroundSong(true);
                        SpaceTennis.Audio.MusicHandler.playSoundEffect("andmenuselect");
                        
                        SpaceTennis.Worldmap.WorldMapHandler.resetOverworld(false, true);
                        endLevelBonusFrame = 0;
                        currentViewState = ViewState.FADE_OUT_TO_OVERWORLD;
                        break;
                }
            }
        }

        /// <summary>
        /// The box closes only after the controller is connected again and A, B, Back or Start is
        /// pressed on it.
        /// </summary>
        private static void updateDisconnect(ButtonHandler buttonHandler)
        {
            endLevelBonusFrame++;

            if (buttonHandler == null)
                return;

            if (buttonHandler.controllerIsConnected())
            {
                if (buttonHandler.getIsAPressed() || 
                    buttonHandler.getIsBOrBackPressed() || 
                    buttonHandler.getIsStartPressed())
                {
                    SpaceTennis.Audio.MusicHandler.playSoundEffect("andmenuback");
                    stopPause();
                }
            }
        }

        /// <summary>
        /// Besides setting pauseState, it mutes the Galratec warning and the fire horn and stops
        /// updates to the music pitch modifier.
        /// </summary>
        private static void startPause(PauseState state)
        {
            SpaceTennis.Audio.MusicHandler.playSoundEffect("andmenuhover");
            pauseState = state;
            GalratecTimer.setWarningVolume(0.0f);
            FireHornSoundEffectModule.shutUp();
            SpaceTennis.Audio.MusicHandler.setDoUpdateOfPitchModifier(false);
        }

        /// <summary>
        /// Turns pitch updates back on and sets the selection back to Continue; it does not set the
        /// warning volume back.
        /// </summary>
        private static void stopPause()
        {
            pauseMenuSelectedIndex = 0;
            pauseState = PauseState.NOT_PAUSED;
            SpaceTennis.Audio.MusicHandler.setDoUpdateOfPitchModifier(true);
        }
        
        
        /// <summary>
        /// Nothing is drawn during the fade, even when the fade was started from the pause menu's
        /// Quit.
        /// </summary>
        private static void drawPauseMenu(SpriteBatch sb)
        {
            if (pauseState == PauseState.NOT_PAUSED || currentViewState == ViewState.FADE_OUT_TO_OVERWORLD)
                return;

            switch (pauseState)
            {
                case PauseState.LEFT_PAUSED:
                case PauseState.RIGHT_PAUSED:
                    drawScreenBackground(sb, new Rectangle(pauseMenuX, 220, 320, 200), new Color(10,10,10), new Color(30,30,30));
                    sb.DrawString(FontHandler.smallText, "PAUSED", new Vector2(pauseMenuX+100, 235), MainMenuHandler.textColour);
                    sb.DrawString(FontHandler.smallText, "Continue", new Vector2(pauseMenuX+70, 295), MainMenuHandler.textColour);
                    sb.DrawString(FontHandler.smallText, "Quit", new Vector2(pauseMenuX+70, 330), MainMenuHandler.textColour);
                    // The arrow sways 7 pixels either way, sin(frame / 10) repeating about every
                    // 63 frames; its y of 300 or 335 follows the selected index to sit beside
                    // Continue or Quit.
                    sb.Draw(WorldSpriteHashtable.GetSprite("mainmenu/selectarrow"), 
                            new Rectangle((int)(pauseMenuX+27 + Math.Sin((endLevelBonusFrame)/10.0f)*7), 300+pauseMenuSelectedIndex*35, 21, 21), 
                            MainMenuHandler.textColour);
                    break;
                    
                case PauseState.LEFT_DISCONNECTED:
                case PauseState.RIGHT_DISCONNECTED:
                    drawScreenBackground(sb, new Rectangle(pauseMenuX, 220, 480, 140), new Color(10,10,10), new Color(30,30,30));
                    sb.DrawString(FontHandler.smallText, "CONTROLLER DISCONNECTED",  new Vector2(pauseMenuX+20, 235), MainMenuHandler.textColour);
                    sb.DrawString(FontHandler.smallText, "Continue",                 new Vector2(pauseMenuX+170, 295), MainMenuHandler.textColour);
                    // The disconnect box offers only Continue, so its arrow's y is fixed.
                    sb.Draw(WorldSpriteHashtable.GetSprite("mainmenu/selectarrow"), 
                            new Rectangle((int)(pauseMenuX+127 + Math.Sin((endLevelBonusFrame)/10.0f)*7), 300, 21, 21), 
                            MainMenuHandler.textColour);
                    break;
            }
        }

        /// <summary>
        /// Draws a 2-pixel scanline every 3 pixels down the rectangle, 147 lines for a height of
        /// 440, then additive glow strips at both edges and across each line. The batch is
        /// restarted twice, so the caller must have one begun, and it gets back a batch with
        /// default settings.
        /// </summary>
        public static void drawScreenBackground(SpriteBatch sb, Rectangle drawRect, Color linesColour, Color glowColour)
        {
            for (int lineY = drawRect.Y; lineY < drawRect.Y + drawRect.Height; lineY += 3)
                sb.Draw(WorldSpriteHashtable.GetSprite("whitepixel"), 
                        new Rectangle(drawRect.X, lineY, drawRect.Width, 2), 
                        linesColour);

            //further guttering on the edges...ooh
            sb.End();
            // The glow goes through a separate additive batch so it brightens the scanlines under
            // it.
            sb.Begin(SpriteSortMode.BackToFront, BlendState.Additive);

            for (int lineY = drawRect.Y; lineY < drawRect.Y + drawRect.Height; lineY += 3)
            {
                sb.Draw(WorldSpriteHashtable.GetSprite("shield-meter-glowside"),
                        new Rectangle(drawRect.X - 8, lineY - 4, 12, 10),
                        glowColour);
                // The right edge uses the left-edge sprite flipped horizontally.
                sb.Draw(WorldSpriteHashtable.GetSprite("shield-meter-glowside"),
                        new Rectangle(drawRect.X - 6 + drawRect.Width, lineY - 4, 15, 10),
                        null,
                        glowColour,
                        0,
                        Vector2.Zero,
                        SpriteEffects.FlipHorizontally,
                        0);

                // The middle glow strip is skipped for rectangles 6 pixels wide or less.
                if (drawRect.Width > 6)
                {
                sb.Draw(WorldSpriteHashtable.GetSprite("shield-meter-glow"),
                        new Rectangle(drawRect.X + 4, lineY - 4, drawRect.Width - 10, 10),
                        glowColour);
                }
            }

            // Restarting with default Begin leaves the caller a batch ready to draw on.
            sb.End();
            sb.Begin();
        }
    }
}
