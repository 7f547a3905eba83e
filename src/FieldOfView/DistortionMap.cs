/*
 * Plays a short expanding ripple around an impact point. It draws a fading sprite into an
 * offscreen 530x600 map, then draws the space scene through the shared "Distort" effect with that
 * map bound to texture slot 1. Initialize loads the effect, reset starts the animation, Update
 * advances it, preDraw renders the map and Draw wraps the scene draw. While frame is 0, Draw
 * passes the scene straight through the caller's open batch.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace SpaceTennis.FieldOfView
{
    public class DistortionMap
    {
        private static Effect distortEffect;

        private RenderTarget2D distortMap;
        /// <summary>
        /// Zero means no ripple is running; otherwise it counts frames since reset, starting at 1.
        /// </summary>
        private int frame;

        private Vector2 impactPoint;
        /// <summary>
        /// Level scroll recorded at the previous Update, so each frame only the change in scroll is
        /// applied to the impact point.
        /// </summary>
        private int lastScroll;

        //The lazy way out
        public static void Initialize(ContentManager content)
        {
            distortEffect = content.Load<Effect>("Distort");
        }

        public void preDraw(SpriteBatch sb)
        {
            //Instantiate
            if (distortMap == null)
            {
                // Created on first use because it needs the graphics device; the 530x600 size is
                // fixed for the object's lifetime.
                distortMap = new RenderTarget2D(sb.GraphicsDevice, 530, 600);
            }

            //No distortion means no effect
            if (frame == 0)
            {
                return;
            }

            //For some reason this resets the background, so have to clear it every frame
            sb.GraphicsDevice.SetRenderTarget(distortMap);
            sb.GraphicsDevice.Clear(new Color(128,128,128));

            sb.Begin();

            //Animation
            int radius = 170 + frame * 15;
            // The radius grows 15 px per frame while the opacity drops 0.005: frame 1 gives radius
            // 185 at scale 0.295, and near frame 60 the scale falls to zero, which ends the ripple
            // below.
            float colorScale = 0.3f - frame * 0.005f;

            if (colorScale < 0)
            {
                frame = 0;
                colorScale = 0;
            }
            
            sb.Draw(WorldSpriteHashtable.GetSprite("fisheyemap"), new Rectangle((int)impactPoint.X, (int)impactPoint.Y, radius, radius), null,
                Color.White * colorScale, 0.0f, new Vector2(200, 200), SpriteEffects.None, 0.0f);

            //Finish up
            sb.End();
        }

        /*
         * Basically sets up the animation by initializing vectors and setting frame to 1
         */
        public void reset(Point impactPt)
        {
            this.impactPoint = new Vector2(impactPt.X, impactPt.Y);
            this.frame = 1;
            lastScroll = FieldOfViewHandler.getLevelPixelScroll();
        }

        public void Update()
        {
            if (frame == 0)
            {
                return;
            }
            frame++;

            int scroll = FieldOfViewHandler.getLevelPixelScroll();

            // For example, if the scroll goes from 100 to 104, the point moves up 4 px and stays
            // over the same spot in the level.
            impactPoint.Y += lastScroll - scroll;

            lastScroll = scroll;
        }

        public void Draw(SpriteBatch sb, Texture2D spaceRenderer, Rectangle worldRect)
        {
            if (frame != 0)
            {
                sb.End();

                // The Distort effect reads the map from sampler slot 1, using point sampling with
                // clamped edges.
                sb.GraphicsDevice.Textures[1] = distortMap;
                sb.GraphicsDevice.SamplerStates[1] = SamplerState.PointClamp;

                sb.Begin(SpriteSortMode.Deferred, BlendState.Opaque, null, null, null, distortEffect);
            }

            sb.Draw(spaceRenderer, worldRect, Color.White);

            if (frame != 0)
            {
                sb.End();
                // Reopens a default batch so the caller can keep drawing as if nothing had
                // changed.
                sb.Begin();
            }
        }
    }
}
