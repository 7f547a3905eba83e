using System;
using System.IO;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using SpaceTennis;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SpaceTennis.Tests
{
    /// <summary>
    /// One real Game1 for the whole run (its sprite table can only load once), driven frame by frame under Xvfb
    /// with the controller stand-in. Saves go to a fresh temporary folder.
    /// </summary>
    public class GameFixture : IDisposable
    {
        public static readonly string SaveDir = Path.Combine(Path.GetTempPath(), "spacetennis-tests-" + Guid.NewGuid().ToString("N"));
        public readonly Game1 Game;

        public GameFixture()
        {
            Environment.SetEnvironmentVariable("SPACETENNIS_SAVE_DIR", SaveDir);
            KeyboardGamePads.Enable();
            Game = new Game1();
            Game.IsFixedTimeStep = false;
            Game.RunOneFrame();
        }

        public void Dispose()
        {
            Game.Dispose();
        }
    }

    [CollectionDefinition("Game")]
    public class GameCollection : ICollectionFixture<GameFixture> { }

    /// <summary>Base of the tests that drive the game: frames, button taps and reads of private state.</summary>
    [Collection("Game")]
    public abstract class GameTest
    {
        protected readonly GameFixture fixture;

        protected GameTest(GameFixture fixture)
        {
            this.fixture = fixture;
        }

        static int frameCount;

        /// <summary>Runs one frame; software GL is slow, so only every fifth frame is drawn.</summary>
        protected void Frame()
        {
            if (++frameCount % 5 != 0)
                fixture.Game.SuppressDraw();
            fixture.Game.RunOneFrame();
        }

        protected void Frames(int count)
        {
            for (int i = 0; i < count; i++)
                Frame();
        }

        /// <summary>Runs frames until the condition holds; fails after maxFrames.</summary>
        protected void RunUntil(Func<bool> condition, int maxFrames = 600, string what = "condition")
        {
            for (int i = 0; i < maxFrames; i++)
            {
                if (condition())
                    return;
                Frame();
            }
            Assert.True(condition(), "not reached within " + maxFrames + " frames: " + what);
        }

        /// <summary>Presses a button for one frame, then releases it for one frame.</summary>
        protected void Tap(Buttons button, PlayerIndex player = PlayerIndex.One)
        {
            KeyboardGamePads.Press(player, button);
            Frames(1);
            KeyboardGamePads.Release(player, button);
            Frames(1);
        }

        /// <summary>Reads a static field, public or not, of a game class.</summary>
        protected static object Static(Type type, string name)
        {
            return type.GetField(name, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).GetValue(null);
        }
    }
}
