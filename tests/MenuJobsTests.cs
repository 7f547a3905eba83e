using System;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using SpaceTennis.FieldOfView;
using SpaceTennis.LevelBackgrounds;
using SpaceTennis.MainMenu;
using Xunit;

namespace SpaceTennis.Tests
{
    public class MenuJobsTests : GameTest
    {
        public MenuJobsTests(GameFixture fixture) : base(fixture) { }

        /// <summary>
        /// The declaring type is passed in because GetField on a derived type misses a base class's
        /// private field; for example, Menu reads currentState through MenuObject.
        /// </summary>
        static object Field(Type type, object o, string name) =>
            type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);
        static string State(Type handler) => Static(handler, "currentState").ToString();
        static string Menu(int i) => Field(typeof(MenuObject), MainMenuHandler.menus[i], "currentState").ToString();

        /// <summary>From the title (fresh menus), START to the interactive main menu.</summary>
        void ToMainMenu()
        {
            // Rebuilding the menus after the reset makes each test start with the main menu's
            // first item selected, whatever an earlier test left behind.
            Game1.softReset();
            MainMenuHandler.Initialize();
            RunUntil(() => State(typeof(MainMenuHandler)) == "PRESS_START", 900, "title screen");
            Tap(Buttons.Start);
            RunUntil(() => Menu(MainMenuHandler.MENUMain) == "INTERACTIVE", 60, "main menu");
        }

        /// <summary>Moves down to the item on the menu once it takes input, then presses A.</summary>
        void Choose(int menu, string id)
        {
            RunUntil(() => Menu(menu) == "INTERACTIVE", 60, "menu " + menu);
            // Each Tap costs two frames. At most six moves down, the length of the main menu, are
            // made before A is pressed.
            for (int i = 0; i < 6 && MainMenuHandler.menus[menu].getSelected() != id; i++)
                Tap(Buttons.DPadDown);
            Tap(Buttons.A);
        }

        /// <summary>B on a fading screen: back to the main menu flow, on the given menu.</summary>
        void BackTo(int menu)
        {
            Tap(Buttons.B);
            // Allows up to 100 frames for the fade back to the MAIN_MENU flow, then up to 60 for
            // the menu to take input again.
            RunUntil(() => GameFlowHandler.currentState == GameFlowHandler.State.MAIN_MENU, 100, "main menu flow");
            RunUntil(() => Menu(menu) == "INTERACTIVE", 60, "menu " + menu);
        }

        [Fact]
        public void MainMenuWalksEveryItemWithItsDescriptionAndBGoesBackToPressStart()
        {
            ToMainMenu();
            MenuObject main = MainMenuHandler.menus[MainMenuHandler.MENUMain];
            var items = new string[6];
            var descriptions = new string[6];
            for (int i = 0; i < 6; i++)
            {
                items[i] = main.getSelected();
                descriptions[i] = (string)Field(typeof(MenuObjMain), main, "descLine1");
                Tap(Buttons.DPadDown);
            }
            Assert.Equal(new[] { "1play", "1playmaster", "2play", "buynow", "helpcr", "exit" }, items);
            Assert.Equal(6, descriptions.Where(d => d != null).Distinct().Count());
            // Six moves down from 1play wrap back round to it, and one move up from the first item
            // wraps to exit.
            Assert.Equal("1play", main.getSelected());
            Tap(Buttons.DPadUp);
            Assert.Equal("exit", main.getSelected());

            Tap(Buttons.B);
            // Two frames after B, the handler is already back at PRESS_START.
            Assert.Equal("PRESS_START", State(typeof(MainMenuHandler)));
        }

        [Fact]
        public void HowToPlayShowsTheControllerDiagramThenTheHelpPages()
        {
            ToMainMenu();
            Choose(MainMenuHandler.MENUMain, "1play");
            Choose(MainMenuHandler.MENUStartHelp, "how");
            RunUntil(() => (bool)Static(typeof(ControllerDiagram), "isShowing"), 60, "controller diagram");
            Frames(21);
            Tap(Buttons.A);
            Assert.Equal(GameFlowHandler.State.HELP, GameFlowHandler.currentState);
            RunUntil(() => State(typeof(DetailedHelp)) == "DISPLAY", 200, "help pages");
            Tap(Buttons.DPadRight);
            // One press right from page 0 gives page 1. The boxed value is compared to an int 1.
            Assert.Equal(1, Static(typeof(DetailedHelp), "screenDisplay"));
            BackTo(MainMenuHandler.MENUStartHelp);
        }

        [Fact]
        public void GameRulesPagesThroughChaptersAndItsDemoShipsPassTheFlaskByThemselves()
        {
            ToMainMenu();
            Choose(MainMenuHandler.MENUMain, "helpcr");
            Choose(MainMenuHandler.MENUHelpCredits, "rules");
            RunUntil(() => State(typeof(DetailedHelp)) == "DISPLAY", 300, "help pages");
            for (int i = 0; i < 3; i++)
                Tap(Buttons.DPadRight);
            // After three pages right, the demo spaces are read from private statics of
            // FieldOfViewHandler.
            var left = (SpaceRenderer)Static(typeof(FieldOfViewHandler), "leftSpace");
            var right = (SpaceRenderer)Static(typeof(FieldOfViewHandler), "rightSpace");
            Assert.IsType<HelpBackground>(Field(typeof(SpaceRenderer), left, "bgRender"));
            Assert.Equal(SpaceRendererControls.CPU, left.getController());
            Assert.Equal(SpaceRendererControls.CPU, right.getController());
            RunUntil(() => right.getShipHasGalratec(), 1500, "right ship catches the flask the left one shot");

            Tap(Buttons.DPadLeft);
            // Three presses right and then one left give 0 + 3 - 1 = 2.
            Assert.Equal(2, Static(typeof(DetailedHelp), "screenDisplay"));
            BackTo(MainMenuHandler.MENUHelpCredits);
            // Leaving the rules pages drops the demo spaces.
            Assert.Null(Static(typeof(FieldOfViewHandler), "leftSpace"));
        }

        [Fact]
        public void CreditsPagesAndBGoesBackToTheHelpMenu()
        {
            ToMainMenu();
            Choose(MainMenuHandler.MENUMain, "helpcr");
            Choose(MainMenuHandler.MENUHelpCredits, "credits");
            RunUntil(() => State(typeof(CreditsScreen)) == "DISPLAY", 300, "credits");
            Assert.Equal(GameFlowHandler.State.CREDITS, GameFlowHandler.currentState);
            Tap(Buttons.DPadRight);
            Assert.Equal(1, Static(typeof(CreditsScreen), "screenDisplay"));
            BackTo(MainMenuHandler.MENUHelpCredits);
        }

        [Fact]
        public void AwardmentsListShowsMedalsOnlyForUnlockedOnesAndEveryDescription()
        {
            ToMainMenu();
            // The test writes into the game's own awardments array, not a copy, so the screen sees
            // FOUR_SCORE as unlocked. The finally block restores the old value for later tests.
            bool[] held = SaveGameHandler.gameData.awardments;
            bool had = held[(int)Awardment.FOUR_SCORE];
            held[(int)Awardment.FOUR_SCORE] = true;
            try
            {
                Choose(MainMenuHandler.MENUMain, "helpcr");
                Choose(MainMenuHandler.MENUHelpCredits, "awardments");
                RunUntil(() => State(typeof(AwardmentScreen)) == "DISPLAY", 300, "awardments");
                var medals = (Texture2D[])Static(typeof(AwardmentScreen), "pageMedals");
                var conditions = (string[])Static(typeof(AwardmentScreen), "pageConditions");
                // Finds the first of awardments 0 to 3 still locked. If all four are held, First
                // throws and the test fails.
                int locked = Enumerable.Range(0, 4).First(i => !AwardmentHandler.alreadyHasAwardment((Awardment)i));
                Assert.NotNull(medals[(int)Awardment.FOUR_SCORE]);
                Assert.Null(medals[locked]);
                Assert.Equal("Score over 400,000", conditions[(int)Awardment.FOUR_SCORE]);
                Assert.NotEmpty(conditions[locked]);
                BackTo(MainMenuHandler.MENUHelpCredits);
            }
            finally
            {
                held[(int)Awardment.FOUR_SCORE] = had;
            }
        }

        [Fact]
        public void ExitShowsTheOtherGameMessageThenAsksTheGameToClose()
        {
            ToMainMenu();
            Choose(MainMenuHandler.MENUMain, "exit");
            RunUntil(() => State(typeof(MainMenuHandler)) == "BR_AD", 60, "other-game message");
            // Choosing exit only shows the message, and shouldExit stays false until A is pressed.
            Assert.False(Game1.shouldExit);
            Tap(Buttons.A);
            bool exit = Game1.shouldExit;
            // The flag is cleared before the assert, so the shared game is not left marked to
            // close for later tests even if the assert fails.
            Game1.shouldExit = false;
            Assert.True(exit);
        }
    }
}
