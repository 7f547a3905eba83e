using System;
using System.IO;
using System.Threading;
using System.Xml;
using System.Xml.Serialization;
using EasyStorage;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Storage;
using SpaceTennis.MainMenu;
using SpaceTennis.Misc;
using SpaceTennis.Audio;

namespace SpaceTennis
{
    #region SaveGame Handler
    /// <summary>
    /// A handler which runs off the main game loop and saves the game settings
    /// on a secondary thread.
    /// </summary>
    public static class SaveGameHandler
    {

        #region SaveGameState enum
        /// <summary>
        /// Describes the various states the SaveGameHandler can be in.
        /// </summary>
        enum State
        {
            /// <summary>
            /// Do nothing.
            /// </summary>
            IDLE,

            /// <summary>
            /// Check for saving device.
            /// </summary>
            DEVICE_CHECK,

            /// <summary>
            /// Check for saving device, and suppress the prompt that usually appears.
            /// </summary>
            DEVICE_CHECK_NO_PROMPT,

            /// <summary>
            /// Waits until the player selects or wants to suppress the save device selector prompt.
            /// </summary>
            WAIT_FOR_DEVICE,

            /// <summary>
            /// Loads the save game.
            /// </summary>
            LOAD,

            /// <summary>
            /// Saves the game.
            /// </summary>
            SAVE,

            /// <summary>
            /// Saves the game on a separate thread.
            /// </summary>
            OFF_THREAD_BUSY,
        }
        #endregion

        #region Constant and variables
        /// <summary>
        /// The container and file names together pick out the save; changing either one stops older
        /// saves from being found.
        /// </summary>
        private const string containerName = @"Galratec SaveData";
        private const string fileName = @"androm1.sav";

        /// <summary>
        /// Data stored in secondary memory device.
        /// </summary>
        public static SaveGameData gameData = null;

        /// <summary>
        /// State of the message handler at any moment.
        /// </summary>
        private static State currentState = State.IDLE;

        /// <summary>
        /// Used to serialise and deserialise savegame data.
        /// </summary>
        private static XmlSerializer serializer = new XmlSerializer(typeof(SaveGameData));

        /// <summary>
        /// Reads the save device.
        /// </summary>
        static readonly SharedSaveDevice saveDevice = new SharedSaveDevice();

        /// <summary>
        /// Accessed on the innocent query on startup. If isLoading is set, we're loading data;
        /// if it's not set, we're doing an innocent check for a storage device.
        /// </summary>
        private static bool isLoading;
        #endregion

        #region Methods
        /// <summary>
        /// Creates a blank game data, ready to be used as default.
        /// </summary>
        /// <returns>Default game data.</returns>
        public static SaveGameData makeBlankGameData()
        {
            // These array sizes set the limits for valid indexes: 8 levels per mode, 6 extra
            // scores, 11 awards and 25 invited tags.
            SaveGameData gameData = new SaveGameData();
            gameData.unlockedLevels = 0;
            gameData.mMindUnlockedLevels = 0;
            gameData.hiScores = new int[8];
            gameData.mMindHiScores = new int[8];
            for (int i = 0; i < 8; i++)
            {
                gameData.hiScores[i] = 0;
                gameData.mMindHiScores[i] = 0;
            }

            gameData.extraHiScores = new int[6];
            for (int i = 0; i < gameData.extraHiScores.Length; i++)
                gameData.extraHiScores[i] = 0;

            gameData.awardments = new bool[11];
            for (int i = 0; i < gameData.awardments.Length; i++)
                gameData.awardments[i] = false;

            gameData.invitedTags = new string[25];
            gameData.invitedTagsLength = 0;
            // A random index from 0 to 7 is picked once, when the data is first created.
            gameData.hyperButtonCodeIndex = StaticUtilities.getRNG().Next(8);
            return gameData;
        }

        /// <summary>
        /// Called every Update() to progress the savegame handler's state.
        /// </summary>
        /// <param name="gameTime">Current GameTime.</param>
        public static void Update(GameTime gameTime)
        {
            // The save device must be updated every frame, in every state, so its prompts and
            // events keep working.
            saveDevice.Update(gameTime);
            switch (currentState)
            {
                case State.IDLE:
                    break;

                case State.DEVICE_CHECK:
                    if (saveDevice.IsReady)
                        moveToWorkState();
                    else
                    {
                        currentState = State.WAIT_FOR_DEVICE;
                        // New handlers are added each time the prompt is shown; they act only while
                        // waiting for the device, so no later device event starts a load or save.
                        saveDevice.DeviceSelected += (s, e) => { if (currentState == State.WAIT_FOR_DEVICE) moveToWorkState(); };
                        saveDevice.DeviceSelectorCanceled += (s, e) => { if (currentState == State.WAIT_FOR_DEVICE) onError(); };
                        saveDevice.PromptForDevice();
                    }
                    break;

                case State.DEVICE_CHECK_NO_PROMPT:
                    if (saveDevice.IsReady)
                        moveToWorkState();
                    else
                        currentState = State.IDLE;
                    break;

                case State.WAIT_FOR_DEVICE:
                    break;

                case State.LOAD:
                    try
                    {
                        // A missing save file goes through onError, so a first run starts with
                        // blank data.
                        if (!saveDevice.FileExists(containerName, fileName))
                        {
                            onError();
                            break;
                        }

                        // If we're asked to load it
                        saveDevice.Load(containerName, fileName, stream =>
                        {
                            // Take the filestream, open it up via SaveData and store it.
                            XmlReaderSettings settings = new XmlReaderSettings();
                            // DTDs are refused and no external resolver is set, so the save file
                            // cannot pull in outside content while being read.
                            settings.DtdProcessing = DtdProcessing.Prohibit;
                            settings.XmlResolver = null;
                            using (XmlReader reader = XmlReader.Create(stream, settings))
                            {
                                gameData = (SaveGameData)serializer.Deserialize(reader);
                            }
                        });

                        currentState = State.IDLE;
                    }
                    catch (Exception) { onError(); }
                    break;

                case State.SAVE:
                    // The state must be IDLE before calling offThreadSaveGame, because it returns
                    // without doing anything unless the handler is idle.
                    currentState = State.IDLE;
                    offThreadSaveGame();
                    break;

                case State.OFF_THREAD_BUSY:
                    break;
            }
        }

        /// <summary>
        /// After checking for a save device, this method moves the state on to something more useful.
        /// </summary>
        private static void moveToWorkState()
        {
            currentState = isLoading ? State.LOAD : State.SAVE;
        }

        /// <summary>
        /// If a load or save fails, bail out to the idle state.
        /// </summary>
        private static void onError()
        {
            // Blank data is only made when nothing has been loaded yet, so a failed save never
            // wipes progress already in memory.
            if (gameData == null)
                gameData = makeBlankGameData();
            currentState = State.IDLE;
        }

        /// <summary>
        /// Returns true if the device is in its IDLE state.
        /// </summary>
        /// <returns>True when in IDLE state, false when in any other state.</returns>
        public static bool inDoneState()
        {
            return currentState == State.IDLE;
        }

        /// <summary>
        /// Saves or loads asynchronously, calling Update() until the status changes to Idle.
        /// </summary>
        /// <param name="isLoadingData">True if just loading data, false if saving data.</param>
        /// <param name="suppressPrompt">True if the save device prompt is to be suppressed, false otherwise.</param>
        public static void asyncSaveOrLoadData(bool isLoadingData, bool suppressPrompt)
        {
            // A new request is ignored while another is still running.
            if (!inDoneState())
                return;

            isLoading = isLoadingData;
            currentState = suppressPrompt ? State.DEVICE_CHECK_NO_PROMPT : State.DEVICE_CHECK;
        }

        /// <summary>
        /// Saves the game data on a second thread, so the game's users aren't
        /// shown the spinning icon.
        /// </summary>
        public static void offThreadSaveGame()
        {
            if (!inDoneState())
                return;

            // The state is set before the thread starts, so inDoneState stays false until the save
            // finishes.
            currentState = State.OFF_THREAD_BUSY;

            // set up the thread
            Thread sdThread = new Thread(new ThreadStart(offThreadSaveCallback));

            // start it off
            sdThread.Start();
        }

        /// <summary>
        /// Saves the game off-thread.
        /// </summary>
        private static void offThreadSaveCallback()
        {
            try
            {
                // Call SaveDevice.Save().
                // This starts the asynchronous process of writing to the storage device.
                saveDevice.Save(containerName, fileName, stream =>
                {
                    // gameData is written from the background thread while the game keeps running
                    // on the main one.
                    serializer.Serialize(stream, gameData);
                });

                //  Done.
                currentState = State.IDLE;
            }
            catch (Exception)
            {
                // If the save fails, the handler goes back to idle, keeping any gameData already
                // held.
                onError();
            }
        }
        #endregion
        
    }
    #endregion
}
