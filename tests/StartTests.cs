/*
 * Checks that by the time the title asks for START, the save has loaded, its handler is idle and
 * the game flow is in the main menu.
 */
using SpaceTennis.MainMenu;
using Xunit;

namespace SpaceTennis.Tests
{
    public class StartTests : GameTest
    {
        public StartTests(GameFixture fixture) : base(fixture) { }

        [Fact]
        public void StartLoadsTheSaveBeforeTheTitleAsksForStart()
        {
            RunUntil(() => Static(typeof(MainMenuHandler), "currentState").ToString() == "PRESS_START", 900, "title screen");
            Assert.NotNull(SaveGameHandler.gameData);
            Assert.True(SaveGameHandler.inDoneState());
            Assert.Equal(GameFlowHandler.State.MAIN_MENU, GameFlowHandler.currentState);
        }
    }
}
