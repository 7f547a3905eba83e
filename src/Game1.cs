using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Storage;
using SpaceTennis.NetworkMarket;
using SpaceTennis.Audio;
using SpaceTennis.Worldmap;
using SpaceTennis.FieldOfView;
using SpaceTennis.MainMenu;
using SpaceTennis.LevelObjects;

namespace SpaceTennis
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public class Game1 : Microsoft.Xna.Framework.Game
    {
        /// <summary>
        /// Compile-time switch; when false the title-safe overlay in Draw is never painted.
        /// </summary>
        public const bool debugMode = false;
        public const bool screenShotMode = false;
        public const bool savingEnabled = true;

        /// <summary>
        /// Back buffer size applied in Initialize; menu and description layout use fixed pixel
        /// positions that assume 1280x720.
        /// </summary>
        public const int screenWidth = 1280;
        public const int screenHeight = 720;

        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;

        /// <summary>
        /// Set anywhere to request shutdown; Update checks it first each tick and calls Exit.
        /// </summary>
        public static bool shouldExit;

        public Game1()
        {
            graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";

            // Statics are reset before any component is added, so leftover state from an earlier
            // run never leaks into this instance.
            softReset();
            // GamerServicesComponent must be registered before Initialize so trial status and
            // sign-in are available to the menus.
            this.Components.Add(new GamerServicesComponent(this));
            NetworkViralMarketer.Initialize();
        }

        //resets statics to keep the game volume low :O
        public static void softReset()
        {
            MusicHandler.softReset();
            GameFlowHandler.reset();
            MainMenuHandler.reset();
            FieldOfViewHandler.dumpSpaces();
            GalratecFlask.destroyGalratec();
        }

        #region LoadStuff

        /// <summary>
        /// Allows the game to perform any initialization it needs to before starting to run.
        /// This is where it can query for any required services and load any non-graphic
        /// related content.  Calling base.Initialize will enumerate through any components
        /// and initialize them as well.
        /// </summary>
        protected override void Initialize()
        {
            // Preferences take effect only after ApplyChanges, which must run before
            // base.Initialize loads content at this size.
            graphics.PreferredBackBufferHeight = screenHeight;
            graphics.PreferredBackBufferWidth = screenWidth;
            graphics.IsFullScreen = false;
            graphics.ApplyChanges();

            MusicHandler.Initialize();

            base.Initialize();
        }

        /// <summary>
        /// LoadContent will be called once per game and is the place to load
        /// all of your content.
        /// </summary>
        protected override void LoadContent()
        {
            // Create a new SpriteBatch, which can be used to draw textures.
            spriteBatch = new SpriteBatch(GraphicsDevice);
            // Loaders are ordered so shared graphics exist before the handlers that use them; the
            // overworld reset below runs after sprites are loaded.
            GalratecTimer.Initialize(this.GraphicsDevice, this.Content);
            ShieldPainter.Initialize(this.GraphicsDevice);

            //hax! load graphical assets globally.
            FontHandler.Initialize(this.Content);
            WorldSpriteHashtable.LoadAllContent(this.Content);
            LevelPreviewHandler.Initialize(this.GraphicsDevice, spriteBatch, this.Content);
            MainMenuHandler.Initialize();
            GridscanBackground.Initialize(this.Content);
            FireHornSoundEffectModule.Initialize(this.Content);

            // Builds the overworld once all sprite and preview content has been loaded.
            WorldMapHandler.resetOverworld(false, false);

            FieldOfViewHandler.Initialize(this.GraphicsDevice);
            DistortionMap.Initialize(Content);
        }

        /// <summary>
        /// UnloadContent will be called once per game and is the place to unload
        /// all content.
        /// </summary>
        protected override void UnloadContent()
        {
            
        }
        #endregion

        #region DynamicLoopHandling
        /// <summary>
        /// Allows the game to run logic such as updating the world,
        /// checking for collisions, gathering input, and playing audio.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Update(GameTime gameTime)
        {
            // Exit is requested here but this tick still completes; the remaining updates run once
            // more.
            if (shouldExit)
            {
                this.Exit();
            }
            base.Update(gameTime);

            // Music, saving and network updates run even while inactive so audio and pending saves
            // continue when the window loses focus.
            MusicHandler.Update(gameTime);
            SaveGameHandler.Update(gameTime);
            NetworkViralMarketer.UpdateAlways(gameTime);

            // When the window is not active, game flow, awards and input are frozen and the
            // controller is marked paused.
            if (!IsActive)
            {
                //player has paused us by alt-tabbing out.
                ControllerHandler.setPaused();
                return;
            }


            GameFlowHandler.Update(gameTime);
            AwardmentHandler.Update(gameTime);
            ControllerHandler.Update(gameTime);
        }

        /// <summary>
        /// This is called when the game should draw itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Draw(GameTime gameTime)
        {
            // preDraw runs before Clear and outside the main batch, so it can render to other
            // targets without erasing the frame.
            GameFlowHandler.preDraw(spriteBatch);
            GraphicsDevice.Clear(Color.Black);

            spriteBatch.Begin();
            GameFlowHandler.Draw(spriteBatch);
            AwardmentHandler.Draw(spriteBatch);

            // debugMode is const, so this call is compiled away when false.
            if (Game1.debugMode)
            {
                paintTitleSafe();
            }

            spriteBatch.End();
            base.Draw(gameTime);
        }
        #endregion

        #region debugModeThings
        //debug mode
        //Paints the title safety zone. Fairly expensive function.
        private void paintTitleSafe()
        {
            // Draws 3-pixel red bars just outside each edge of the title-safe area; left and right
            // bars extend 3 pixels past top and bottom to close the corners.
            Rectangle tSafe = spriteBatch.GraphicsDevice.Viewport.TitleSafeArea;

            //left
            spriteBatch.Draw(WorldSpriteHashtable.GetSprite("whitepixel"), new Rectangle(tSafe.X - 3, tSafe.Y - 3, 3, tSafe.Height + 6), Color.Red);

            //right
            spriteBatch.Draw(WorldSpriteHashtable.GetSprite("whitepixel"), new Rectangle(tSafe.X + tSafe.Width, tSafe.Y - 3, 3, tSafe.Height + 6), Color.Red);
            
            //top
            spriteBatch.Draw(WorldSpriteHashtable.GetSprite("whitepixel"), new Rectangle(tSafe.X, tSafe.Y - 3, tSafe.Width, 3), Color.Red);
            
            //bottom
            spriteBatch.Draw(WorldSpriteHashtable.GetSprite("whitepixel"), new Rectangle(tSafe.X, tSafe.Y + tSafe.Height, tSafe.Width, 3), Color.Red);
        }
        #endregion
    }
}
