/*
 * Plays the single-player game through a simulated pad: from the title to the world map, a level
 * through its result, awardment pop-ups in trial, and the scoring and health rules inside a level.
 * States are read as enum names through reflection, and private instance fields through Field.
 * StartOnePlayer reaches the game through the menus with a blank save of a chosen unlocked count;
 * InLevel builds level 0 directly with the CPU buddy. FreshTrial puts trial mode and the awardment
 * statics back as at a start. Tests that leave trial call it in a finally block, so a failed
 * assert still restores trial.
 */
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using SpaceTennis.FieldOfView;
using SpaceTennis.MainMenu;
using SpaceTennis.Worldmap;
using Xunit;

namespace SpaceTennis.Tests
{
    /// <summary>Jobs 3, 4 and 14: world map, playing a level, awardments in play; and the rules they rest on.</summary>
    public class PlayJobsTests : GameTest
    {
        public PlayJobsTests(GameFixture fixture) : base(fixture) { }

        /// <summary>
        /// These helpers compare states by their enum names, so the enum types need not be visible
        /// here.
        /// </summary>
        static string MenuState() => Static(typeof(MainMenuHandler), "currentState").ToString();
        static string ViewState() => Static(typeof(FieldOfViewHandler), "currentViewState").ToString();
        static string AwardState() => Static(typeof(AwardmentHandler), "currentState").ToString();
        /// <summary>
        /// Reads non-public instance fields only; a public field of that name would not be found.
        /// </summary>
        static object Field(object o, string name) => o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);

        /// <summary>From the title (the logo skipped), with this many levels unlocked: START, 1 PLAYER, START.</summary>
        void StartOnePlayer(int unlocked)
        {
            Game1.softReset();
            MainMenuHandler.backToStart();
            // Waits up to 300 frames for the save handler to be idle, then gives it a blank save
            // with the chosen number of unlocked levels.
            RunUntil(SaveGameHandler.inDoneState, 300, "save handler idle");
            SaveGameHandler.gameData = SaveGameHandler.makeBlankGameData();
            SaveGameHandler.gameData.unlockedLevels = unlocked;
            Tap(Buttons.Start);
            // The pauses of 25 and 50 frames let each menu open before the next press; the last A
            // picks START, and up to 200 frames are allowed to leave the menu.
            Frames(25);
            Tap(Buttons.A);
            Frames(50);
            Tap(Buttons.A);
            RunUntil(() => GameFlowHandler.currentState != GameFlowHandler.State.MAIN_MENU, 200, "left the menu");
        }

        void MoveOnMap(Buttons direction)
        {
            // Holds the direction for 3 frames, then waits up to 200 frames for the ship to stop
            // on a level dot.
            KeyboardGamePads.Press(PlayerIndex.One, direction);
            Frames(3);
            KeyboardGamePads.Release(PlayerIndex.One, direction);
            RunUntil(() => WorldMapHandler.currentState == WorldMapHandler.State.ON_LEVEL_DOT, 200, "arrive at a station");
        }

        /// <summary>Level 0 with the CPU buddy, as built after the loading screen, up to play; the scroll is stopped.</summary>
        SpaceRenderer InLevel()
        {
            SaveGameHandler.gameData = SaveGameHandler.makeBlankGameData();
            SaveGameHandler.gameData.unlockedLevels = 1;
            WorldMapHandler.levelNumber = 0;
            // Player 1 uses both triggers and the right space is driven by the CPU; createSpaces
            // then builds level 0's two spaces.
            ControllerHandler.players[0] = new ButtonHandler(PlayerIndex.One);
            FieldOfViewHandler.setMode(SpaceRendererControls.P1_BOTH_TRIGGERS, SpaceRendererControls.CPU);
            FieldOfViewHandler.createSpaces(0);
            GameFlowHandler.currentState = GameFlowHandler.State.LEVEL;
            RunUntil(() => ViewState() == "IN_GAME", 300, "in game");
            // Replaces the level's scroll with one of all zeros after play has begun.
            typeof(FieldOfViewHandler).GetField("levelScrollSpeed", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, new SpaceScrollHandler(0, 0, 0));
            return FieldOfViewHandler.getLeftSpace();
        }

        /// <summary>Trial back on, no awards held aside or queued, as at a start; leaving trial ends holding them aside for good.</summary>
        static void FreshTrial()
        {
            Guide.SimulateTrialMode(true);
            // A null queue means no pop-up waits; the 11-entry array holds no award aside;
            // isTempAwardment makes new awards held aside again.
            typeof(AwardmentHandler).GetField("displayAwardmentQueue", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
            typeof(AwardmentHandler).GetField("tempAwardments", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, new bool[11]);
            typeof(AwardmentHandler).GetField("isTempAwardment", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, true);
        }

        [Fact]
        public void WorldMapShowsTheSavedLevelsAndBlocksLevelFourInTrial()
        {
            // With 3 unlocked levels the map opens on level number 3, the fourth level, which
            // trial blocks with the nag screen.
            StartOnePlayer(3);
            Assert.Equal(GameFlowHandler.State.OVERWORLD, GameFlowHandler.currentState);
            Frames(40);
            Assert.Equal(3, WorldMapHandler.levelNumber);
            Assert.Equal(3, Static(typeof(LevelPreviewHandler), "displayLevelNumber"));
            Tap(Buttons.A);
            Assert.Equal(WorldMapHandler.State.NAG_SCREEN, WorldMapHandler.currentState);
            Tap(Buttons.B);
            MoveOnMap(Buttons.DPadLeft);
            Assert.Equal(2, Static(typeof(LevelPreviewHandler), "displayLevelNumber"));
            // Two presses right from level 2 still end on level 3, the last unlocked one.
            MoveOnMap(Buttons.DPadRight);
            MoveOnMap(Buttons.DPadRight);
            Assert.Equal(3, WorldMapHandler.levelNumber);
            Guide.SimulateTrialMode(false);
            try
            {
                Tap(Buttons.A);
                RunUntil(() => GameFlowHandler.currentState == GameFlowHandler.State.LEVEL, 5000, "level 4 loaded");
            }
            finally
            {
                // Runs even if the level fails to load within 5000 frames, so trial mode is back
                // for later tests.
                FreshTrial();
            }
            Assert.Equal(3, FieldOfViewHandler.currentLevel);
        }

        /// <summary>
        /// A fresh save: the intro (skipped with B), the map, level 1's loading screen and commander dialogue, a shot
        /// to the buddy and a catch of its throw; then the score is lifted past the target and the level flown to
        /// its finish line for the bonus, the hi score and the unlocked level 2 on the map.
        /// </summary>
        [Fact]
        public void FirstLevelPlaysFromTheIntroToItsClearedResult()
        {
            // With no unlocked level, START leads to the intro level, whose dialogue B skips.
            StartOnePlayer(0);
            Assert.Equal(GameFlowHandler.State.INTRO_LEVEL, GameFlowHandler.currentState);
            RunUntil(() => ViewState() == "PRE_DIALOGUE", 200, "intro dialogue");
            Tap(Buttons.B);
            RunUntil(() => GameFlowHandler.currentState == GameFlowHandler.State.OVERWORLD, 200, "world map after the intro");
            Frames(40);
            Tap(Buttons.A);
            RunUntil(() => GameFlowHandler.currentState == GameFlowHandler.State.LOAD_LEVEL, 100, "loading screen");
            RunUntil(() => GameFlowHandler.currentState == GameFlowHandler.State.LEVEL, 5000, "level loaded");
            RunUntil(() => ViewState() == "PRE_DIALOGUE", 300, "commander dialogue");
            // Up to 3000 steps: every tenth step taps A if the commander is mid-dialogue, else one
            // frame runs, until the view leaves PRE_DIALOGUE.
            for (int i = 0; i < 3000 && ViewState() == "PRE_DIALOGUE"; i++)
            {
                if (i % 10 == 0 && Static(typeof(CommanderDialogue), "currentState").ToString() == "IN_DIALOGUE")
                    Tap(Buttons.A);
                else
                    Frames(1);
            }
            Assert.Equal("IN_GAME", ViewState());
            SpaceRenderer you = FieldOfViewHandler.getLeftSpace(), buddy = FieldOfViewHandler.getRightSpace();
            // The player starts holding the flask, and its ring timer has dropped below 360
            // degrees after 20 frames.
            Assert.True(you.getShipHasGalratec());
            Frames(20);
            Assert.True((int)Static(typeof(GalratecTimer), "pieAngle") < 360, "ring timer runs down");
            // Throwing the flask scores 1000 and puts it on the field; the CPU buddy must catch it
            // within 400 frames.
            Tap(Buttons.A);
            Assert.Equal(1000, you.score);
            Assert.True(GalratecFlask.AIGetGalratecOnField());
            RunUntil(() => buddy.getShipHasGalratec(), 400, "buddy catches the flask");
            int last = 0;
            try
            {
                for (int i = 0; i < 900 && !you.getShipHasGalratec(); i++)
                {
                    last = you.score;
                    // Each frame points the stick from the ship's centre to the flask. Y is
                    // flipped because screen Y grows downward, and within 8 pixels the stick is
                    // centred.
                    Point s = you.getShipCollisionRect(true).Center, f = GalratecFlask.AIGetGalratecPoint();
                    Vector2 d = new Vector2(f.X - s.X, s.Y - f.Y);
                    KeyboardGamePads.SetLeftStick(PlayerIndex.One, d.Length() > 8 ? Vector2.Normalize(d) : Vector2.Zero);
                    Frames(1);
                }
            }
            finally
            {
                // The stick is centred even if the loop throws, so later tests start with it at
                // rest.
                KeyboardGamePads.SetLeftStick(PlayerIndex.One, Vector2.Zero);
            }
            Assert.True(you.getShipHasGalratec(), "catches the buddy's throw");
            // last is the score before the catching frame, so the catch itself is worth 2000.
            Assert.Equal(last + 2000, you.score);

            // Lifts the score to 150000 and scrolls to 620 to reach the finish line, then waits up
            // to 1200 frames for the results.
            you.score = 150000;
            FieldOfViewHandler.setLevelPixelScroll(620);
            RunUntil(() => ViewState() == "TARGET_JUDGMENT", 1200, "results");
            Assert.Equal("CLEARED", ((string[])Static(typeof(FieldOfViewHandler), "judgmentLabels"))[0]);
            Assert.True(you.score > 150000, "bonus added");
            Assert.Equal(you.score, SaveGameHandler.gameData.hiScores[0]);
            // unlockedLevels still reads 1 here, the count of unlocked levels after clearing level
            // 1 from a fresh save.
            Assert.Equal(1, SaveGameHandler.gameData.unlockedLevels);
            Frames(100);
            // Taps A every tenth frame, for at most 3000 frames, until the results and the
            // following screens give way to the map.
            for (int i = 0; i < 3000 && GameFlowHandler.currentState == GameFlowHandler.State.LEVEL; i++)
            {
                if (i % 10 == 0)
                    Tap(Buttons.A);
                else
                    Frames(1);
            }
            RunUntil(() => WorldMapHandler.currentState == WorldMapHandler.State.ON_LEVEL_DOT, 600, "map pans to the new level");
            Assert.Equal(1, WorldMapHandler.levelNumber);
        }

        [Fact]
        public void ClearingALevelWellShowsItsAwardmentsInTrial()
        {
            FreshTrial();
            // One unlocked level, so A on the map loads level 2; 300000 points and the finish line
            // earn two awardments.
            StartOnePlayer(1);
            Tap(Buttons.A);
            RunUntil(() => GameFlowHandler.currentState == GameFlowHandler.State.LEVEL, 5000, "level 2 loaded");
            RunUntil(() => ViewState() == "IN_GAME", 300, "in game");
            FieldOfViewHandler.getLeftSpace().score = 300000;
            FieldOfViewHandler.setLevelPixelScroll(620);
            RunUntil(() => AwardState() == "AWARDMENT_UNLOCK", 1200, "awardment pop-up");
            Assert.Equal("Threebie", Static(typeof(AwardmentHandler), "currentAwardName"));
            // The pop-ups come one after another: Threebie first, then I Will Survive, within 100
            // frames of the first closing.
            RunUntil(() => AwardState() == "IDLE", 400, "first pop-up closes");
            RunUntil(() => AwardState() == "AWARDMENT_UNLOCK", 100, "second pop-up");
            Assert.Equal("I Will Survive", Static(typeof(AwardmentHandler), "currentAwardName"));
            Assert.True(AwardmentHandler.alreadyHasAwardment(Awardment.THREEBIE));
            // In trial the award is held aside and not written into the save's awardments.
            Assert.False(SaveGameHandler.gameData.awardments[(int)Awardment.THREEBIE]);
        }

        [Fact]
        public void AwardsEarnedInTrialAreShownOnceAndSavedOnPurchase()
        {
            FreshTrial();
            SaveGameHandler.gameData = SaveGameHandler.makeBlankGameData();
            RunUntil(() => AwardState() == "IDLE", 400, "no pop-up");
            AwardmentHandler.giveAwardment(Awardment.HIGH_FIVE);
            // Giving the same award twice queues only one pop-up; two frames after it closes the
            // handler is still idle.
            AwardmentHandler.giveAwardment(Awardment.HIGH_FIVE);
            RunUntil(() => AwardState() == "AWARDMENT_UNLOCK", 100, "pop-up");
            Assert.Equal("High Five", Static(typeof(AwardmentHandler), "currentAwardName"));
            RunUntil(() => AwardState() == "IDLE", 400, "pop-up closes");
            Frames(2);
            Assert.Equal("IDLE", AwardState());
            Assert.False(SaveGameHandler.gameData.awardments[(int)Awardment.HIGH_FIVE]);
            Guide.SimulateTrialMode(false);
            try
            {
                // One frame after leaving trial, the award held aside is written into the save.
                Frames(1);
                Assert.True(SaveGameHandler.gameData.awardments[(int)Awardment.HIGH_FIVE]);
            }
            finally
            {
                FreshTrial();
            }
        }

        [Fact]
        public void FlaskPaysMoreTheLongerItIsHeldAndAMissCostsPoints()
        {
            SpaceRenderer you = InLevel();
            // A throw scores 1000. The miss with the flask gone takes that back to 0 and counts
            // one miss.
            Tap(Buttons.A);
            Assert.Equal(1000, you.score);
            GalratecFlask.destroyGalratec();
            you.missedGalratec(0, 300);
            Assert.Equal(0, you.score);
            Assert.Equal(1, you.statMisses);
            you.setShipHasGalratec(true);
            // Holding the flask until its timer is at most 20 makes the next throw worth 20000,
            // against 1000 for a throw at once.
            RunUntil(() => you.getGalratecTimer() <= 20, 400, "timer nearly out");
            Tap(Buttons.A);
            Assert.Equal(20000, you.score);
            // Points added to the CPU's space leave its score at 0.
            FieldOfViewHandler.getRightSpace().addScore(2000, Point.Zero);
            Assert.Equal(0, FieldOfViewHandler.getRightSpace().score);
        }

        [Fact]
        public void HitsCostHeartsUnlessMercyOrShieldAndTheLastRespawnsTheShip()
        {
            SpaceRenderer you = InLevel();
            you.damageShip();
            // Only the first of two back-to-back hits costs a heart; 90 frames later the ship can
            // be hurt again.
            you.damageShip();
            Assert.Equal((byte)2, Field(you, "currentHealth"));
            Frames(90);
            // Holding the left trigger raises the shield: a hit then costs no heart but drains the
            // battery below 310.
            KeyboardGamePads.Press(PlayerIndex.One, Buttons.LeftTrigger);
            Frames(3);
            you.damageShip();
            KeyboardGamePads.Release(PlayerIndex.One, Buttons.LeftTrigger);
            Frames(3);
            Assert.Equal((byte)2, Field(you, "currentHealth"));
            Assert.True(you.shieldBattery < 310, "shield drains");
            you.damageShip();
            Frames(90);
            // The hit 90 frames after the one that left a single heart blows up the ship, counts a
            // death and starts the distortion effect.
            you.damageShip();
            Assert.Equal(SpaceRendererShipState.BLOWN_UP, Field(you, "shipState"));
            Assert.Equal(1, you.statDeaths);
            Assert.NotEqual(0, Field(Field(you, "distortionMapHandler"), "frame"));
            // Within 400 frames the ship is back to normal with 3 hearts.
            RunUntil(() => SpaceRendererShipState.NORMAL.Equals(Field(you, "shipState")), 400, "respawn");
            Assert.Equal((byte)3, Field(you, "currentHealth"));
            Frames(90);
            you.damageShip();
            // After one more hit, six health dots leave the hearts capped at 3 and the score at
            // 7000.
            for (int i = 0; i < 6; i++)
                you.addHealthDot();
            Assert.Equal((byte)3, Field(you, "currentHealth"));
            Assert.Equal(7000, you.score);
        }

        [Fact]
        public void EndBonusHalvesForEachDeathOrMissAndLeftoverShieldPays()
        {
            SpaceRenderer you = InLevel();
            you.statDeaths = 1;
            you.statMisses = 1;
            you.shieldBattery = 50;
            // Ends the level at once with one death, one miss and 50 shield units left.
            FieldOfViewHandler.setLevelFinished();
            RunUntil(() => ViewState() == "TARGET_JUDGMENT", 1000, "results");
            // The 10000 is the end bonus after halving once for the death and once for the miss;
            // the 5000 is paid for the 50 shield units left.
            Assert.Equal(10000 + 5000, you.score);
            Assert.Equal("FAILED", ((string[])Static(typeof(FieldOfViewHandler), "judgmentLabels"))[0]);
            // A FAILED result records no hi score and leaves the unlocked count at 1.
            Assert.Equal(0, SaveGameHandler.gameData.hiScores[0]);
            Assert.Equal(1, SaveGameHandler.gameData.unlockedLevels);
        }
    }
}
