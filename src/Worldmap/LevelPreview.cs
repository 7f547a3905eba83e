/*
 * Builds a 320x320 preview of a level by drawing its background and objects into an off-screen
 * render target, then draws that texture wherever the caller asks. setBackground must be called
 * before Update or preDraw. preDraw must run outside any open SpriteBatch batch and before Draw,
 * because it opens and ends its own batch and swaps the render target.
 */
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using SpaceTennis.FieldOfView;
using SpaceTennis.LevelBackgrounds;

namespace SpaceTennis.Worldmap
{
    public class LevelPreview
    {
        private const int texWidth = 320;
        private const int texHeight = 320;

        private RenderTarget2D previewTex;

        public string levelName;
        public int minimumScore;
        public int minMastermindScore;

        private List<SpaceRendererObject> objects;
        private BackgroundRenderer background;

        public LevelPreview(GraphicsDevice graphics)
        {
            previewTex = new RenderTarget2D(graphics, texWidth, texHeight, false, SurfaceFormat.Color, DepthFormat.Depth16);
            objects = new List<SpaceRendererObject>();
        }

        public void setBackground(BackgroundRenderer bgRenderer)
        {
            background = bgRenderer;
        }

        public void addObject(SpaceRendererObject obj)
        {
            objects.Add(obj);
        }

        public void Update(GameTime gameTime)
        {
            background.Update(gameTime);

            for (int i = 0; i < objects.Count; i++)
            {
                objects[i].Update(gameTime, false);
            }
        }

        public void preDraw(SpriteBatch sb)
        {
            background.preDraw(sb);

            // The preview target is bound before Clear, so the black clear fills only the preview
            // and not the screen.
            sb.GraphicsDevice.SetRenderTarget(previewTex);
            sb.GraphicsDevice.Clear(Color.Black);

            sb.Begin();

            background.Draw(sb);

            for (int i = 0; i < objects.Count; i++)
            {
                objects[i].Draw(sb, objects[i].getDrawPointInSegment());
            }

            // drawAtop runs after the objects, so its output covers them.
            background.drawAtop(sb);

            sb.End();

            // Switches back to the back buffer so later drawing reaches the screen.
            sb.GraphicsDevice.SetRenderTarget(null);
        }

        public void Draw(SpriteBatch sb, Point drawPoint, Color tint)
        {
            sb.Draw(previewTex, new Rectangle(drawPoint.X, drawPoint.Y, texWidth, texHeight), tint);
        }
    }
}
