/*
 * Plays one looping flame sound whose volume follows the loudest value asked for through
 * setFlameVolume since the last Update. All state is static and shared. Initialize must load the
 * sound before any instance is built, and each new instance stores a fresh looping instance at
 * volume 0 in the shared field. Each Update applies the requested volume, at once when it rises
 * and fading by at most 0.08 per update when it falls. It then clears the request to 0 so the next
 * round of calls starts fresh. The sound is stopped and released once the level is finished.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;

namespace SpaceTennis.LevelObjects
{
    public class FireHornSoundEffectModule : FieldOfView.SpaceRendererAbsoluteObject
    {

        /// <summary>
        /// The highest volume, from 0 to 1, requested since the last Update.
        /// </summary>
        static float currentVolume;

        static SoundEffect fireEffect;

        static SoundEffectInstance fireEffectInstance;

        public FireHornSoundEffectModule()
        {
            // fireEffect must already be loaded by Initialize.
            fireEffectInstance = fireEffect.CreateInstance();
            fireEffectInstance.IsLooped = true;
            fireEffectInstance.Volume = 0;
            currentVolume = 0;
            fireEffectInstance.Play();
        }

        public static void Initialize(Microsoft.Xna.Framework.Content.ContentManager contentMan)
        {
            fireEffect = contentMan.Load<SoundEffect>("audio/flamethrowerbg");
        }

        public override void Update(GameTime gameTime, bool isCollidedWithShip)
        {

            if (fireEffectInstance != null)
            {
                // Fades when the current volume is above the target. Example: at 0.5 with a target
                // of 0.1 it goes 0.42, 0.34, 0.26, 0.18, 0.10, then snaps to the target. Math.Min
                // keeps it from going below 0.
                if (fireEffectInstance.Volume > 0 && fireEffectInstance.Volume > currentVolume)
                {
                    fireEffectInstance.Volume -= Math.Min(0.08f, fireEffectInstance.Volume);
                }
                else
                {
                    fireEffectInstance.Volume = currentVolume;
                }
            }
            // Cleared after it is applied, so requests made after this point take effect on the
            // next Update.
            currentVolume = 0;
            if (FieldOfView.FieldOfViewHandler.getLevelFinished())
            {
                stopSound();
            }
            
        }

        public static void setFlameVolume(float volume)
        {
            volume = MathHelper.Clamp(volume, 0, 1);
            // Keeps the maximum over all calls in one round, so the nearest or brightest flame
            // wins.
            if (volume > currentVolume)
            {
                currentVolume = volume;
            }
        }

        public static void stopSound()
        {
            if (fireEffectInstance != null)
            {
                fireEffectInstance.Stop();
                fireEffectInstance.Dispose();
                // After this, Update and shutUp leave the sound alone until a new instance is
                // constructed.
                fireEffectInstance = null;
            }
        }

        public static void shutUp()
        {
            if (fireEffectInstance != null)
            {
                // Unlike stopSound, this mutes at once but keeps the instance looping, so later
                // requests can raise the volume again.
                fireEffectInstance.Volume = 0;
            }
            currentVolume = 0;
        }

        public override Point getDrawPointInSegment()
        {
            return new Point(0, 0);
        }

        public override Rectangle getCollisionRectInSegment()
        {
            // A zero-size rectangle; this object exists only for its Update.
            return new Rectangle(0, 0, 0, 0);
        }

        public override void Draw(SpriteBatch sb, Point drawPoint)
        {
            //nothing
        }

    } //FireHornSoundEffectModule
}
