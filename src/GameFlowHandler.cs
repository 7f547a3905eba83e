/*
 * Runs the game's top-level screen state machine: each frame, Update, preDraw and Draw switch on
 * currentState and forward to the handler for the active screen. Moving from the overworld into a
 * level is a timed sequence. When the world map reports DONE, the loading screen fades in over
 * about 30 frames and the level's spaces are built. The loading screen then stays fully opaque for
 * 2.8 seconds of wall-clock time, and the first 15 level frames fade it back out. The frame
 * counter is shared by these fade states and is zeroed on entering FADE_IN_LOADING and LEVEL.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using SpaceTennis.FieldOfView;
using SpaceTennis.LevelBackgrounds;
using SpaceTennis.MainMenu;
using SpaceTennis.Misc;
using SpaceTennis.NetworkMarket;
using SpaceTennis.Worldmap;

namespace SpaceTennis
{
    public static class GameFlowHandler
    {
        public enum State { MAIN_MENU, HELP, CREDITS, CHALLENGE, AWARDMENTS, OVERWORLD, FADE_IN_LOADING, LOAD_LEVEL, LEVEL, INTRO_LEVEL, BG_DEBUG, NETWORK_INVITE }
        public static State currentState;
        /// <summary>
        /// Fade counter: counts up to 31 in FADE_IN_LOADING and is capped at 15 in LEVEL and
        /// INTRO_LEVEL.
        /// </summary>
        private static int frame;
        /// <summary>
        /// DateTime ticks (100 ns units) recorded when LOAD_LEVEL is entered; the current time is
        /// compared against it to hold the loading screen.
        /// </summary>
        private static long timeSinceStartedLoad;

        // Debug only
        public static BackgroundRenderer debugBg = null;

        /// <summary>
        /// Returns to the main menu and clears the fade counter; debugBg and timeSinceStartedLoad
        /// keep their values.
        /// </summary>
        public static void reset()
        {
            currentState = State.MAIN_MENU;
            frame = 0;
        }

        public static void Update(GameTime gameTime)
        {
            switch (currentState)
            {
                case State.MAIN_MENU:
                    MainMenuHandler.Update(gameTime);
                    break;
                case State.HELP:
                    DetailedHelp.Update(gameTime);
                    break;
                case State.CREDITS:
                    CreditsScreen.Update(gameTime);
                    break;
                case State.CHALLENGE:
                    SendInvite.Update(gameTime);
                    break;
                case State.AWARDMENTS:
                    AwardmentScreen.Update(gameTime);
                    break;
                case State.OVERWORLD:
                    WorldMapHandler.Update(gameTime);

                    // The world map reports its own end; frame is zeroed here so the fade in Draw
                    // starts from fully transparent.
                    if (WorldMapHandler.currentState == WorldMapHandler.State.DONE)
                    {
                        currentState = State.FADE_IN_LOADING;
                        frame = 0;
                    }
                    break;
                case State.FADE_IN_LOADING:
                    WorldMapHandler.Update(gameTime);    // Still animate in the background

                    // frame starts at 0 and the test is strict, so LOAD_LEVEL is entered on the
                    // 31st update, when frame reaches 31.
                    frame++;
                    if (frame > 30)
                    {
                        currentState = State.LOAD_LEVEL;
                        timeSinceStartedLoad = DateTime.Now.Ticks;

                        // The level's spaces are built while the fully opaque loading screen is
                        // showing, and a full garbage collection is forced straight after.
                        FieldOfViewHandler.createSpaces(WorldMapHandler.levelNumber);
                        GC.Collect();
                    }
                    break;
                case State.LOAD_LEVEL:
                    // Holds for 2800 ms of wall-clock time, that is 2800 × 10,000 = 28,000,000
                    // ticks after the start, so the wait does not depend on frame rate.
                    if (DateTime.Now.Ticks - (2800 * TimeSpan.TicksPerMillisecond) > timeSinceStartedLoad)
                    {
                        frame = 0;
                        currentState = State.LEVEL;
                    }
                    break;
                case State.LEVEL:
                case State.INTRO_LEVEL:
                    // Capping frame at 15 stops the fade-out in Draw once the overlay is gone.
                    if (frame < 15) { frame++; }
                    FieldOfViewHandler.Update(gameTime);
                    break;
                case State.BG_DEBUG:
                    debugBg.Update(gameTime);
                    break;
            }
        }

        /// <summary>
        /// Runs the preDraw step of the active screen; only help, world map, level and the debug
        /// background have one, so every other state does nothing here.
        /// </summary>
        public static void preDraw(SpriteBatch sb)
        {
            switch (currentState)
            {
                case State.HELP:
                    DetailedHelp.preDraw(sb);
                    break;
                case State.OVERWORLD:
                case State.FADE_IN_LOADING:
                    WorldMapHandler.preDraw(sb);
                    break;
                case State.LEVEL:
                case State.INTRO_LEVEL:
                    FieldOfViewHandler.preDraw(sb);
                    break;
                case State.BG_DEBUG:
                    if (debugBg != null) { debugBg.preDraw(sb); }
                    break;
            }
        }

        public static void Draw(SpriteBatch sb)
        {
            switch (currentState)
            {
                case State.MAIN_MENU:
                    MainMenuHandler.Draw(sb);
                    break;
                case State.HELP:
                    DetailedHelp.Draw(sb);
                    break;
                case State.CREDITS:
                    CreditsScreen.Draw(sb);
                    break;
                case State.CHALLENGE:
                    SendInvite.Draw(sb);
                    break;
                case State.AWARDMENTS:
                    AwardmentScreen.Draw(sb);
                    break;
                case State.OVERWORLD:
                    WorldMapHandler.Draw(sb);
                    break;
                case State.FADE_IN_LOADING:
                    WorldMapHandler.Draw(sb);
                    // Alpha rises 0.034 per frame, so frame 30 gives 1.02 and the overlay is fully
                    // opaque by the end of the fade.
                    if (frame <= 30)
                    {
                        float alpha = frame * 0.034f;
                        LevelLoadingScreen.Draw(sb, alpha);
                    }
                    break;
                case State.LOAD_LEVEL:
                    LevelLoadingScreen.Draw(sb, 1.0f);
                    break;
                case State.LEVEL:
                    FieldOfViewHandler.Draw(sb);
                    if (frame < 15)
                    {
                        // Alpha falls 0.067 per frame: frame 0 gives 1.0 and frame 14 about 0.06,
                        // and from frame 15 the overlay is not drawn.
                        float alpha = 1.0f - frame * 0.067f;
                        LevelLoadingScreen.Draw(sb, alpha);
                    }
                    break;
                case State.INTRO_LEVEL:
                    FieldOfViewHandler.Draw(sb);
                    if (frame < 15)
                    {
                        float alpha = 1.0f - frame * 0.067f;
                        // Uses the same fade timing as LEVEL, but over a plain black screen
                        // instead of the loading screen.
                        LevelLoadingScreen.DrawBlackScreen(sb, alpha);
                    }
                    break;
                case State.BG_DEBUG:
                    if (debugBg != null) { debugBg.Draw(sb); }
                    // The two black rectangles cover everything right of x = 530 and below y =
                    // 600, which leaves only the 530 × 600 area the backgrounds animate in.
                    sb.Draw(WorldSpriteHashtable.GetSprite("whitepixel"), new Rectangle(530, 0, 800, 750), Color.Black);
                    sb.Draw(WorldSpriteHashtable.GetSprite("whitepixel"), new Rectangle(0, 600, 1280, 200), Color.Black);
                    break;
                case State.NETWORK_INVITE:
                    NetworkViralMarketer.Draw(sb);
                    break;
            }
        }
        /// <summary>
        /// Reports the XNA Guide's trial-mode flag.
        /// </summary>
        public static bool inTrial()
        {
            return (Guide.IsTrialMode);
        }
    }
}
