/*
 * Drives the shared game into levels of each kind and checks level generation, reaching the
 * finish, collisions, obstacle motion and explosion drawing. StartLevel skips the menus: it sets
 * the field-of-view mode, creates the spaces for a level number and forces the LEVEL state. The
 * tests then run frames, feed input through KeyboardGamePads and read or set private fields by
 * reflection. Objects are either added to the live left space at the ship's position or built
 * alone and updated by hand.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using SpaceTennis.FieldOfView;
using SpaceTennis.LevelObjects;
using SpaceTennis.MainMenu;
using Xunit;

namespace SpaceTennis.Tests
{
    public class LevelKindTests : GameTest
    {
        public LevelKindTests(GameFixture fixture) : base(fixture) { }

        /// <summary>Builds a level as GameFlowHandler does after the loading screen, in 1 PLAYER mode.</summary>
        private SpaceRenderer StartLevel(int level)
        {
            // The one Game1 persists across tests, so the title and the Start tap run only while
            // players[0] is still null.
            if (ControllerHandler.players[0] == null)
            {
                Game1.softReset();
                RunUntil(() => Static(typeof(MainMenuHandler), "currentState").ToString() == "PRESS_START", 900, "title screen");
                Tap(Buttons.Start);
            }
            FieldOfViewHandler.setMode(SpaceRendererControls.P1_BOTH_TRIGGERS, SpaceRendererControls.CPU);
            FieldOfViewHandler.createSpaces(level);
            GameFlowHandler.currentState = GameFlowHandler.State.LEVEL;
            return FieldOfViewHandler.getLeftSpace();
        }

        /// <summary>
        /// This searches only the runtime type, so a private field declared in a base class is not
        /// found this way.
        /// </summary>
        private static object Field(object o, string name)
        {
            return o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);
        }

        /// <summary>
        /// Each kind (0 Space, 1 Wormhole, 2 Lava, 3 DayNight, 4 Neon, 5 Gears, 6 Retro, 7 Base51) is flown to its
        /// finish line with the stick swinging and A tapped; the scroll is sped up so every segment passes by.
        /// </summary>
        [Theory]
        [InlineData(0)]
        [InlineData(1)]
        [InlineData(2)]
        [InlineData(3)]
        [InlineData(4)]
        [InlineData(5)]
        [InlineData(6)]
        [InlineData(7)]
        public void LevelKindGeneratesAndPlaysToTheFinish(int level)
        {
            StartLevel(level);
            try
            {
                // Each pass is one frame. The cap of 2000 makes a level that never finishes fail
                // the assert below instead of looping forever.
                for (int f = 0; f < 2000 && !FieldOfViewHandler.getLevelFinished(); f++)
                {
                    KeyboardGamePads.SetLeftStick(PlayerIndex.One, new Vector2((float)Math.Sin(f / 23.0), (float)Math.Cos(f / 37.0)));
                    // A is down on one frame in eight (frames 0, 8, 16 and so on) and up on the
                    // seven frames between, so each press is a new tap.
                    if (f % 8 == 0)
                        KeyboardGamePads.Press(PlayerIndex.One, Buttons.A);
                    else
                        KeyboardGamePads.Release(PlayerIndex.One, Buttons.A);
                    int scroll = FieldOfViewHandler.getLevelPixelScroll();
                    // Once the starting phase is over, 60 is taken off the pixel scroll before
                    // each frame whenever the scroll is above 60. For example, 1000 becomes 940,
                    // so segments pass much faster. A value of 60 or less is left alone.
                    if (!FieldOfViewHandler.getStartingLevel() && scroll > 60)
                        FieldOfViewHandler.setLevelPixelScroll(scroll - 60);
                    Frames(1);
                }
            }
            finally
            {
                // The pad state is static and outlives the test, so the stick and A are reset even
                // if the loop throws.
                KeyboardGamePads.SetLeftStick(PlayerIndex.One, Vector2.Zero);
                KeyboardGamePads.Release(PlayerIndex.One, Buttons.A);
            }
            Assert.True(FieldOfViewHandler.getLevelFinished(), "level " + level + " not finished");
            Assert.InRange(FieldOfViewHandler.getLevelPixelScroll(), 0, 2 * 620);
        }

        [Fact]
        public void RetroAndWormholeLevelsPlaceTheirObjects()
        {
            // The lambda is evaluated anew on each call, so after the second StartLevel it reads
            // the segments of the new left space.
            Func<List<SpaceRendererObject>> objects = () =>
                ((List<SpaceRendererSegment>)Field(FieldOfViewHandler.getLeftSpace(), "segments")).SelectMany(s => s.getObjectList()).ToList();
            StartLevel(6);
            Assert.Contains(objects(), o => o is RetroBrick);
            Assert.Contains(objects(), o => o is RetroAsteroid);
            StartLevel(1);
            Assert.Contains(objects(), o => o is RockingHorse);
            Assert.Contains(objects(), o => o is SkullBalloon);
        }

        [Fact]
        public void RetroAsteroidHittingTheShipCostsHealthAndBreaks()
        {
            SpaceRenderer left = StartLevel(6);
            // Waits up to 300 frames for the ship's collision box to rise above y 400 before
            // anything is placed at it.
            RunUntil(() => left.getShipCollisionRect(false).Bottom < 400, 300, "ship flown in");
            Rectangle ship = left.getShipCollisionRect(false);
            // Converts the ship's screen centre into a segment index and a point within that
            // segment, so the asteroid overlaps the ship on the next frame.
            left.getSegmentAndPositionForPoint(ship.Center, out int index, out Point inSegment);
            RetroAsteroid asteroid = new RetroAsteroid(inSegment, Vector2.Zero, true);
            left.addObjectToSegmentIndex(asteroid, index);
            Frames(1);
            // The expected value is cast to byte because Assert.Equal compares the boxed field by
            // type as well as value, so an int 2 would not match.
            Assert.Equal((byte)2, Field(left, "currentHealth"));
            Assert.False((bool)Field(asteroid, "isIntact"));
        }

        [Fact]
        public void ObstaclesMoveAndHurtWhereTheyAreDrawn()
        {
            SpaceRenderer left = StartLevel(6);
            RunUntil(() => left.getShipCollisionRect(false).Bottom < 400, 300, "ship flown in");

            // The craft starts 1000 px above the screen and dives until it turns at the bottom.
            AngrySunShip craft = new AngrySunShip();
            craft.linkedRenderer = left;
            for (int i = 0; i < 300; i++)
                craft.Update(new GameTime(), false);
            Assert.NotEqual("KAMIKAZE", Field(craft, "currentState").ToString());

            // A quarter turn is 18 steps of 0.09 rad and 3.7 px, either way, then a pause.
            foreach (bool goingLeft in new[] { false, true })
            {
                FaceBlock block = new FaceBlock(new Point(200, 300), FaceBlock.EmotionType.HAPPY, goingLeft);
                for (int i = 0; i < 10; i++)
                    block.Update(new GameTime(), false);
                // Ten updates fall inside the 18 steps, so the block is still turning. After
                // twenty updates it has stopped.
                Assert.True((bool)Field(block, "isRotating"), "goingLeft " + goingLeft);
                for (int i = 0; i < 10; i++)
                    block.Update(new GameTime(), false);
                Assert.False((bool)Field(block, "isRotating"), "goingLeft " + goingLeft);
                // A quarter turn is pi/2, about 1.5708 rad, and the absolute value accepts either
                // direction.
                Assert.InRange(Math.Abs((float)Field(block, "rotation")), 1.56f, 1.58f);
                // 18 steps of 3.7 px give 66.6 px of travel, which lies within 60 to 70 of the
                // start x of 200.
                Assert.InRange(Math.Abs(block.getDrawPointInSegment().X - 200), 60, 70);
            }

            // The ship sits in the outer end of an active bottle ship's beam, 155 + 700 px long.
            Rectangle ship = left.getShipCollisionRect(false);
            left.getSegmentAndPositionForPoint(ship.Center, out int index, out Point inSegment);
            // The bottle sits 760 px to the left of the ship's near edge, short of the 855 px the
            // beam reaches.
            BottleShip bottle = new BottleShip(new Point(inSegment.X - ship.Width / 2 - 760, inSegment.Y - 28), 0);
            // Setting the private flag turns the beam on at once, without waiting for the bottle
            // to fire it.
            bottle.GetType().GetField("laserActive", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(bottle, true);
            left.addObjectToSegmentIndex(bottle, index);
            Frames(1);
            Assert.Equal((byte)2, Field(left, "currentHealth"));
        }

        [Fact]
        public void ExplosionsStopDrawingWhenTheyEnd()
        {
            // Each object is drawn alone into a 200 by 200 target cleared to black. Any non-black
            // pixel read back counts as drawn.
            GraphicsDevice gd = fixture.Game.GraphicsDevice;
            using RenderTarget2D target = new RenderTarget2D(gd, 200, 200);
            using SpriteBatch sb = new SpriteBatch(gd);
            Func<SpaceRendererObject, bool> draws = o =>
            {
                gd.SetRenderTarget(target);
                gd.Clear(Color.Black);
                sb.Begin();
                o.Draw(sb, new Point(100, 100));
                sb.End();
                gd.SetRenderTarget(null);
                Color[] pixels = new Color[200 * 200];
                target.GetData(pixels);
                return pixels.Any(c => c != Color.Black);
            };
            foreach (SpaceRendererObject o in new SpaceRendererObject[] {
                new Explosion(new Point(0, 0), Color.Orange, 120), new ShipExplosionRing(new Point(0, 0)), new RetroExplosion(new Point(0, 0), 40, Color.Red, Color.White) })
            {
                Assert.True(draws(o), o.GetType().Name + " drew nothing at first");
                // Sixty updates by hand, with no game frames, must end each of the three effects.
                for (int i = 0; i < 60; i++)
                    o.Update(new GameTime(), false);
                Assert.False(draws(o), o.GetType().Name + " still drawn after 60 frames");
            }
        }
    }
}
