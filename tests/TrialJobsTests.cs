/*
 * Drives the game frame by frame from simulated pad input to check that 1 PLAYER MASTERMIND and 2
 * PLAYERS are refused in trial and work once trial is off, and that BUY NOW reports sign-in,
 * marketplace and purchase errors. The constructor redirects console output into a buffer, where
 * the guide's messages are read back, and saves the unlocked level counts. Dispose restores these
 * and resets the shared static game state, because every handler here is static and outlives a
 * test. Each test first calls ToMainMenuItem, then Select, then either AssertTrialBlocked or
 * StartLevelOne.
 */
using System;
using System.IO;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using SpaceTennis.FieldOfView;
using SpaceTennis.MainMenu;
using Xunit;

namespace SpaceTennis.Tests
{
    /// <summary>Jobs 5-7: 1 PLAYER MASTERMIND, 2 PLAYERS and BUY NOW, in trial and with trial switched off.</summary>
    public class TrialJobsTests : GameTest, IDisposable
    {
        /// <summary>
        /// Kept so Dispose can restore the real console writer.
        /// </summary>
        readonly TextWriter console = Console.Out;
        /// <summary>
        /// Collects everything written to the console during a test; the BUY NOW tests search it
        /// for "[Guide]" lines.
        /// </summary>
        readonly StringWriter guide = new StringWriter();
        readonly int unlocked, mMindUnlocked;

        public TrialJobsTests(GameFixture fixture) : base(fixture)
        {
            // Must happen before any test step, or the guide's messages would go to the real
            // console and the buffer would stay empty.
            Console.SetOut(guide);
            // Falls back to 0 when no save data is loaded; StartLevelOne overwrites both counts,
            // so Dispose writes these back.
            unlocked = SaveGameHandler.gameData?.unlockedLevels ?? 0;
            mMindUnlocked = SaveGameHandler.gameData?.mMindUnlockedLevels ?? 0;
        }

        // After each test: trial on, nobody signed in, sticks centred, join screen and block message closed,
        // modes, menus and save as before.
        public void Dispose()
        {
            Console.SetOut(console);
            // The mastermind and two-player tests switch trial off, so it is turned back on here.
            Guide.SimulateTrialMode(true);
            for (PlayerIndex i = PlayerIndex.One; i <= PlayerIndex.Four; i++)
                SignedInGamer.SimulateSignOut(i);
            // Tests leave sticks deflected; without centring them, the ships in a later test would
            // drift on their own.
            foreach (PlayerIndex p in new[] { PlayerIndex.One, PlayerIndex.Two })
            {
                KeyboardGamePads.SetLeftStick(p, Vector2.Zero);
                KeyboardGamePads.SetRightStick(p, Vector2.Zero);
            }
            // Slot 1 holds the second player's controller once pad two joins.
            ControllerHandler.players[1] = null;
            // Activator.CreateInstance gives the field type's default value: false for the bool
            // flag and value 0 for an enum state.
            foreach (FieldInfo f in new[] { typeof(PlayerTwoJoin).GetField("currentState", BindingFlags.Static | BindingFlags.NonPublic),
                typeof(MainMenuTrialMsg).GetField("isShowing", BindingFlags.Static | BindingFlags.NonPublic) })
                f.SetValue(null, Activator.CreateInstance(f.FieldType));
            FieldOfViewHandler.setMode(SpaceRendererControls.P1_BOTH_TRIGGERS, SpaceRendererControls.CPU);
            SaveGameHandler.gameData.unlockedLevels = unlocked;
            SaveGameHandler.gameData.mMindUnlockedLevels = mMindUnlocked;
            // Runs last, so the menus and the soft reset start from the restored state.
            MainMenuHandler.Initialize();
            Game1.softReset();
        }

        /// <summary>
        /// Compares the private state by its name; menu 0 is the main menu and menu 1 is the start
        /// menu.
        /// </summary>
        static bool Interactive(int menu) => typeof(MenuObject).GetField("currentState", BindingFlags.Instance | BindingFlags.NonPublic)
            .GetValue(MainMenuHandler.menus[menu]).ToString() == "INTERACTIVE";
        static bool TrialMsgShowing() => (bool)Static(typeof(MainMenuTrialMsg), "isShowing");
        static string Join() => Static(typeof(PlayerTwoJoin), "currentState").ToString();
        /// <summary>
        /// The ship's horizontal position is taken as the centre of its collision rectangle.
        /// </summary>
        static int ShipX(SpaceRenderer s) => s.getShipCollisionRect(false).Center.X;

        /// <summary>From the title (START on this pad) to the main menu, hovering over item `item`.</summary>
        void ToMainMenuItem(int item, PlayerIndex pad = PlayerIndex.One)
        {
            MainMenuHandler.Initialize();
            Game1.softReset();
            // The soft reset returns to the title, so this waits until it accepts START.
            RunUntil(() => Static(typeof(MainMenuHandler), "currentState").ToString() == "PRESS_START", 900, "title screen");
            Tap(Buttons.Start, pad);
            RunUntil(() => Interactive(0), 60, "main menu");
            // Moves down one item per tap from the top, so item 3 is BUY NOW, which the first BUY
            // NOW test confirms as "buynow".
            for (int i = 0; i < item; i++)
                Tap(Buttons.DPadDown, pad);
        }

        /// <summary>A on the hovered item, then the selection animation.</summary>
        void Select(PlayerIndex pad = PlayerIndex.One)
        {
            Tap(Buttons.A, pad);
            Frames(30);
        }

        /// <summary>In trial the hovered mode shows the block message; B closes it and the main menu comes back.</summary>
        void AssertTrialBlocked()
        {
            Select();
            Assert.True(TrialMsgShowing());
            // While the message is up, neither menu takes input.
            Assert.False(Interactive(0) || Interactive(1));
            Tap(Buttons.B);
            Assert.False(TrialMsgShowing());
            RunUntil(() => Interactive(0), 60, "main menu after the block message");
        }

        /// <summary>START on the start menu, then level 1 from the world map, until the ships are under control.</summary>
        void StartLevelOne()
        {
            RunUntil(() => Interactive(1), 60, "start menu");
            // Level 1 is unlocked in both modes, so pressing A on the world map can start it.
            SaveGameHandler.gameData.unlockedLevels = SaveGameHandler.gameData.mMindUnlockedLevels = 1;
            Select();
            RunUntil(() => GameFlowHandler.currentState == GameFlowHandler.State.OVERWORLD, 200, "world map");
            Tap(Buttons.A);
            RunUntil(() => GameFlowHandler.currentState == GameFlowHandler.State.LEVEL, 3000, "level loaded");
            // The test treats a label frame of 0 as the moment the ships take input.
            RunUntil(() => FieldOfViewHandler.getLeftSpace().controllerLabelFrame == 0, 300, "ships flown in");
        }

        /// <summary>The left ship goes left and the right ship right, each on its own input.</summary>
        void AssertShipsSteerApart()
        {
            SpaceRenderer left = FieldOfViewHandler.getLeftSpace(), right = FieldOfViewHandler.getRightSpace();
            int leftX = ShipX(left), rightX = ShipX(right);
            // Each ship must move more than 50 in 20 frames; for example, a left ship at 300 must
            // end below 250.
            Frames(20);
            Assert.True(ShipX(left) < leftX - 50, "left ship " + leftX + " -> " + ShipX(left));
            Assert.True(ShipX(right) > rightX + 50, "right ship " + rightX + " -> " + ShipX(right));
        }

        [Fact]
        public void MastermindIsBlockedInTrialAndOtherwiseSteersBothShipsWithTheTwoSticks()
        {
            ToMainMenuItem(1);
            AssertTrialBlocked();
            // The hover stays on the same item after the block message, so Select now opens the
            // mode.
            Guide.SimulateTrialMode(false);
            Select();
            StartLevelOne();
            Assert.True(FieldOfViewHandler.isMastermind);
            // Mastermind gives pad one's left stick to the left ship and its right stick to the
            // right ship.
            Assert.Equal(SpaceRendererControls.P1_LEFT_STICK, FieldOfViewHandler.getLeftSpace().getController());
            Assert.Equal(SpaceRendererControls.P1_RIGHT_STICK, FieldOfViewHandler.getRightSpace().getController());
            KeyboardGamePads.SetLeftStick(PlayerIndex.One, new Vector2(-1, 0));
            KeyboardGamePads.SetRightStick(PlayerIndex.One, new Vector2(1, 0));
            AssertShipsSteerApart();
        }

        [Fact]
        public void TwoPlayersIsBlockedInTrialAndOtherwiseJoinsTheSecondControllerForCoOp()
        {
            ToMainMenuItem(2);
            AssertTrialBlocked();
            Guide.SimulateTrialMode(false);
            Select();
            // Selecting the mode opens the join screen, which waits for a second pad.
            Assert.Equal("WAIT_FOR_TWO", Join());
            Tap(Buttons.A, PlayerIndex.Two);
            Assert.Equal("GOT_TWO", Join());
            Assert.Equal(PlayerIndex.Two, ControllerHandler.players[1].getIndex());
            // The join screen reads the tags when it is drawn.
            string[] tags() { Frames(5); return (string[])Static(typeof(PlayerTwoJoin), "playerTag"); }
            Assert.Equal("Guest", tags()[1]);
            // Signing in pad two changes its tag from "Guest" to "Player 2" on the next draw.
            Guide.ShowSignIn(2, false);
            Assert.Equal("Player 2", tags()[1]);
            // B on pad two undoes the join, so the slot is cleared and the screen waits again.
            Tap(Buttons.B, PlayerIndex.Two);
            Assert.Equal("WAIT_FOR_TWO", Join());
            Assert.Null(ControllerHandler.players[1]);
            Tap(Buttons.A, PlayerIndex.Two);
            // With pad two joined again, START on pad one closes the join screen and moves on to
            // the start menu.
            Tap(Buttons.Start);
            Assert.Equal("NOT_DISPLAYED", Join());
            StartLevelOne();
            Assert.True(FieldOfViewHandler.isTwoPlayer());
            KeyboardGamePads.SetLeftStick(PlayerIndex.One, new Vector2(-1, 0));
            // In co-op each pad's left stick steers one ship: pad one the left ship and pad two
            // the right.
            KeyboardGamePads.SetLeftStick(PlayerIndex.Two, new Vector2(1, 0));
            AssertShipsSteerApart();
        }

        [Fact]
        public void BuyNowSignsInOpensTheMarketplaceAndTheGameStaysInTrial()
        {
            ToMainMenuItem(3);
            Select();
            RunUntil(() => Interactive(0), 120, "main menu after the purchase");
            string shown = guide.ToString();
            int signIn = shown.IndexOf("[Guide] Signed in: Player 1"), market = shown.IndexOf("[Guide] Marketplace for One");
            // Because market must be greater than signIn, this also requires that both lines were
            // logged and that sign-in came first.
            Assert.True(signIn >= 0 && market > signIn, shown);
            Assert.DoesNotContain("Purchase Error", shown);
            // Opening the marketplace alone does not end trial.
            Assert.True(GameFlowHandler.inTrial());
            Assert.Equal("buynow", MainMenuHandler.menus[0].getSelected());
        }

        [Fact]
        public void BuyNowShowsAPurchaseErrorWhenNotSignedInOffLiveOrNotAllowedToBuy()
        {
            // Player one on the second pad: the stand-in's sign-in lands on the first, so none is signed in on the second.
            ToMainMenuItem(3, PlayerIndex.Two);
            void buy(string error)
            {
                Select(PlayerIndex.Two);
                RunUntil(() => Interactive(0), 120, "main menu after the purchase error");
                Assert.Contains("[Guide] Purchase Error: " + error, guide.ToString());
            }
            // Pad two has no signed-in player yet, so the first error is about signing in.
            buy("You need to be signed in to purchase content.");
            Guide.ShowSignIn(2, false);
            // Each later case signs in pad two and changes one condition, so each error can be
            // traced to a single cause.
            SignedInGamer gamer = Gamer.SignedInGamers[PlayerIndex.Two];
            gamer.IsSignedInToLive = false;
            Frames(1);
            buy("You are not connected to Xbox LIVE.");
            gamer.IsSignedInToLive = true;
            gamer.Privileges.AllowPurchaseContent = false;
            buy("Your gamertag is not allowed to purchase content.");
            // None of the three error cases reaches the marketplace.
            Assert.DoesNotContain("Marketplace", guide.ToString());
            Assert.True(GameFlowHandler.inTrial());
        }
    }
}
