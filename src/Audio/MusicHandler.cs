/*
 * Wraps an XACT audio engine that plays sound-effect cues and holds one background-music cue, and
 * bends that music's pitch through the global BGMusicPitch variable after the ship dies.
 * Initialize must run before any playback call or Update, since those use the engine and banks it
 * loads. Update must run once per frame: it advances the pitch curve, pumps the engine, clears
 * SfxHashtable so duplicate limits apply per frame, and disposes the background cue once it has
 * stopped.
 */
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework;

namespace SpaceTennis.Audio
{
    public static class MusicHandler
    {
        public const float MAX_VOLUME = 0.9f;

        private static AudioEngine audioEngine;
        private static WaveBank streamingWaveBank; //for big wavs
        private static WaveBank waveBank; //for small wavs
        private static SoundBank soundBank;

        static Cue backgroundSong = null;
        static int shipDeathFrame = 0;
        static bool shipIsNowDead = false;
        /// <summary>
        /// While false, Update freezes the death pitch curve at its current frame without resetting
        /// it.
        /// </summary>
        static bool doShipFrameUpdate = true; //hack fix for ship dying after scene change

        public static void Initialize()
        {
            audioEngine = new AudioEngine(@"Content\audio\XACTProject.xgs");
            // The big-wave bank uses the streaming constructor form, with offset 0 and packet size
            // 16.
            streamingWaveBank = new WaveBank(audioEngine, @"Content\audio\Streaming Wave Bank.xwb",
                0, 16);
            waveBank = new WaveBank(audioEngine, @"Content\audio\Wave Bank.xwb");
            soundBank = new SoundBank(audioEngine, @"Content\audio\Sound Bank.xsb");
            audioEngine.Update();
        }

        public static void softReset()
        {
            stopBackgroundSong(true);
        }

        public static void playSoundEffect(string name)
        {
            soundBank.PlayCue(name);
        }

        /// <summary>
        /// Through SfxHashtable, each name plays at most twice between Update calls, and later
        /// requests in that frame are dropped silently.
        /// </summary>
        public static void playSoundEffectWithDupPrevention(string name)
        {
            bool allow = SfxHashtable.addAndCheckEntry(name);
            if (allow)
            {
                soundBank.PlayCue(name);
            }
        }

        public static Cue getCueSoundEffect(string name)
        {
            return soundBank.GetCue(name);
        }

        public static void setAudioVariable(string name, float value)
        {
            audioEngine.SetGlobalVariable(name, value);
        }

        public static void startBackgroundMusic(string cueName)
        {
            // Stops and disposes any previous song first, so only one background cue is held at a
            // time.
            stopBackgroundSong(true);

            backgroundSong = soundBank.GetCue(cueName);
            backgroundSong.Play();
        }

        public static void stopBackgroundSong(bool immediate)
        {
            // With no current song nothing is reset, so a running ship-death pitch curve carries
            // on.
            if (backgroundSong != null)
            {
                shipDeathFrame = 0;
                shipIsNowDead = false;
                audioEngine.SetGlobalVariable("BGMusicPitch", 1);

                if (immediate)
                {
                    backgroundSong.Stop(AudioStopOptions.Immediate);

                    backgroundSong.Dispose();

                    backgroundSong = null;
                }
                else
                {
                    // The reference is kept here, and Update disposes the cue and clears it once
                    // IsStopped reports true.
                    backgroundSong.Stop(AudioStopOptions.AsAuthored);
                }
            }
        }

        public static void shipHasDied()
        {
            shipDeathFrame = 1;
        }

        public static void setDoUpdateOfPitchModifier(bool val)
        {
            doShipFrameUpdate = val;
        }

        public static void Update(GameTime gameTime)
        {
            // Pitch curve example: frame 2 gives 1 - 0.05*2 = 0.9, and pitch reaches 0 near frame
            // 20 and stays there until frame 179. From frame 180 it climbs 0.02 per frame (frame
            // 205 gives 0.5), and at frame 230 it is set back to 1 and the curve disarms.
            if (shipDeathFrame > 0 && doShipFrameUpdate)
            {
                shipDeathFrame++;

                float pitchModifier;
                if (shipDeathFrame < 180)
                {
                    if (shipIsNowDead)
                    {
                        pitchModifier = 0;
                    }
                    else
                    {
                        pitchModifier = -0.05f * shipDeathFrame + 1;
                        if (pitchModifier < 0)
                        {
                            shipIsNowDead = true;
                            pitchModifier = 0;
                        }
                    }
                }
                else if (shipDeathFrame < 230)
                {
                    shipIsNowDead = false;
                    pitchModifier = 0.02f * (shipDeathFrame - 180);
                    pitchModifier = MathHelper.Clamp(pitchModifier, 0, 1);
                }
                else
                {
                    pitchModifier = 1;
                    shipDeathFrame = 0;
                }

                audioEngine.SetGlobalVariable("BGMusicPitch", pitchModifier);
            }

            audioEngine.Update();
            // Clearing after the engine update restarts the per-frame duplicate counts.
            SfxHashtable.clear();

            if (backgroundSong != null && !backgroundSong.IsDisposed && backgroundSong.IsStopped)
            {
                backgroundSong.Dispose();
                backgroundSong = null;
            }
        }
    }
}
