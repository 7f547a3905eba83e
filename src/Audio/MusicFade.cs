/*
 * Ramps the media player's volume by 0.03 per Update call, up from 0 to MusicHandler.MAX_VOLUME
 * after resuming playback, or down from the current volume to 0 before pausing. startFade picks
 * the direction and clears the done flag, Update advances one step per frame, and isDone reports
 * completion. A player the game does not control counts as already done.
 */
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;

namespace SpaceTennis.Audio
{
    public static class MusicFade
    {
        static float currentVolume;
        static float volumeDelta = 0f;

        static bool done = true;

        public static void startFade(bool isFadingOut)
        {
            if (!MediaPlayer.GameHasControl)
            {
                return;
            }

            // Fading out a player that is not playing is ignored, and any fade already running
            // continues untouched.
            if (isFadingOut && MediaPlayer.State != MediaState.Playing)
            {
                return;
            }

            currentVolume = isFadingOut ? MediaPlayer.Volume : 0f;
            volumeDelta = isFadingOut ? -0.03f : 0.03f;

            if (!isFadingOut)
            {
                MediaPlayer.Resume();
                MediaPlayer.Volume = 0f;
            }

            done = false;
        }

        public static void Update(GameTime gameTime)
        {
            if (done)
            {
                return;
            }

            // Example: a fade-in from 0 reaches the 0.9 cap after about 30 calls, where it is
            // clamped and marked done.
            currentVolume += volumeDelta;

            if (volumeDelta > 0 && currentVolume >= MusicHandler.MAX_VOLUME)
            {
                currentVolume = MusicHandler.MAX_VOLUME;
                done = true;
            }
            else if (volumeDelta < 0 && currentVolume <= 0)
            {
                currentVolume = 0;
                MediaPlayer.Pause();
                done = true;
            }

            MediaPlayer.Volume = currentVolume;
        }

        public static bool isDone()
        {
            if (!MediaPlayer.GameHasControl)
            {
                return true;
            }

            return done;
        }
    }
}
