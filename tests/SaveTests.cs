/*
 * Writes a save through the game's own save path, soft-resets, and checks that the title start
 * read the same values back from disk into a new object.
 */
using System.IO;
using SpaceTennis.MainMenu;
using Xunit;

namespace SpaceTennis.Tests
{
    public class SaveTests : GameTest
    {
        public SaveTests(GameFixture fixture) : base(fixture) { }

        [Fact]
        public void SavedProgressIsReadBackOnTheNextStart()
        {
            // Waits up to 900 frames for the startup load to finish and its data to exist before
            // replacing it.
            RunUntil(() => SaveGameHandler.inDoneState() && SaveGameHandler.gameData != null, 900, "save loaded");
            SaveGameData saved = SaveGameHandler.makeBlankGameData();
            saved.unlockedLevels = 2;
            saved.hiScores[1] = 123456;
            saved.awardments[(int)Awardment.I_WILL_SURVIVE] = true;
            SaveGameHandler.gameData = saved;
            // Starts the write and waits up to 300 frames for it, then checks the save file exists
            // under the fixture's save folder.
            SaveGameHandler.asyncSaveOrLoadData(false, false);
            RunUntil(SaveGameHandler.inDoneState, 300, "save written");
            Assert.True(File.Exists(Path.Combine(GameFixture.SaveDir, "Galratec SaveData", "androm1.sav")));

            Game1.softReset();
            RunUntil(() => Static(typeof(MainMenuHandler), "currentState").ToString() == "PRESS_START", 900, "title screen");
            // The data after the reset is a new object, so the values below come from the file and
            // not from the object set before.
            Assert.NotSame(saved, SaveGameHandler.gameData);
            Assert.Equal(123456, SaveGameHandler.gameData.getHiScore(false, 1));
            Assert.Equal(2, SaveGameHandler.gameData.getUnlockedLevels(false));
            Assert.True(SaveGameHandler.gameData.awardments[(int)Awardment.I_WILL_SURVIVE]);
        }
    }
}
