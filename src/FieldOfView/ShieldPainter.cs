/*
 * Draws a pulsing shield around a ship and reference-counts the looping shield sound. Initialize
 * creates the 120-pixel render target that preDraw fills each frame with two concentric squares
 * whose sizes follow the frame counter that Update advances. preDraw calls Begin and End on the
 * batch itself, so it has to run while the batch is not begun. Draw then layers an orb, that
 * render target and a glow at the ship center. shieldSoundRaise and shieldSoundLower share one
 * counter, so the cue starts on the first raise and stops when the count returns to zero.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using SpaceTennis.Audio;

namespace SpaceTennis.FieldOfView
{
    public static class ShieldPainter
    {
        const int shieldSize = 120;
        static RenderTarget2D shieldTarget;

        public static void Initialize(GraphicsDevice dev)
        {
            shieldTarget = new RenderTarget2D(dev, shieldSize, shieldSize);
        }

        static int frame = 0;

        public static void Update()
        {
            frame++;
        }

        public static void preDraw(SpriteBatch sb)
        {
            sb.GraphicsDevice.SetRenderTarget(shieldTarget);
            sb.GraphicsDevice.Clear(Color.Black);
            sb.Begin();

            // Math.Sin reads the frame count as radians, so offset swings between 0 and 12; at
            // frame 1, sin is about 0.84, which gives 5.05 + 6 and truncates to 11.
            int offset = (int)(Math.Sin(frame) * 6 + 6);
            sb.Draw(WorldSpriteHashtable.GetSprite("shield-whitesquare"), new Rectangle(shieldSize / 2, shieldSize / 2, shieldSize - offset, shieldSize - offset), null, new Color(200, 170, 255), 0, new Vector2(60, 60), SpriteEffects.None, 0);
            // Drawn after the tinted square, this black square hollows it into a ring 10 - offset
            // pixels thick on each side, so the ring disappears once offset is 10 or more.
            sb.Draw(WorldSpriteHashtable.GetSprite("shield-whitesquare"), new Rectangle(shieldSize / 2, shieldSize / 2, 100 + offset, 100 + offset), null, Color.Black, 0, new Vector2(60, 60), SpriteEffects.None, 0);

            sb.End();
            // Rendering goes back to the back buffer so the caller's next batch draws to the
            // screen.
            sb.GraphicsDevice.SetRenderTarget(null);
        }

        public static void Draw(SpriteBatch sb, Point shipCenterPoint)
        {
            sb.Draw(WorldSpriteHashtable.GetSprite("shield-orb"), new Rectangle(shipCenterPoint.X, shipCenterPoint.Y, 110, 110), null, Color.White, 0, new Vector2(55, 55), SpriteEffects.None, 0);
            // The target is drawn at its own 120-pixel size, so an origin of shieldSize / 2
            // centers it on the ship.
            sb.Draw(shieldTarget, new Rectangle(shipCenterPoint.X, shipCenterPoint.Y, shieldSize, shieldSize), null, Color.White, 0, new Vector2(shieldSize / 2, shieldSize / 2), SpriteEffects.None, 0);
            sb.Draw(WorldSpriteHashtable.GetSprite("shield-glow"), new Rectangle(shipCenterPoint.X, shipCenterPoint.Y, 150, 150), null, new Color(200, 200, 255), 0, new Vector2(75, 75), SpriteEffects.None, 0);
        }

        static int shieldSoundSemaphore = 0;
        static Cue shieldSoundCue = null;
        public static void shieldSoundRaise()
        {
            shieldSoundSemaphore++;
            // Only the first raise creates and plays a cue; later raises just add to the count.
            if (shieldSoundSemaphore == 1)
            {
                shieldSoundCue = MusicHandler.getCueSoundEffect("shield");
                shieldSoundCue.Play();
            }
        }
        public static void shieldSoundLower()
        {
            // Extra lowers are ignored so the count never goes negative.
            if (shieldSoundSemaphore == 0)
                return;
            shieldSoundSemaphore--;
            if (shieldSoundSemaphore == 0)
            {
                shieldSoundCue.Stop(AudioStopOptions.Immediate);
                shieldSoundCue.Dispose();
                shieldSoundCue = null;
            }
        }
    }
}
