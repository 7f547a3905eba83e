using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SpaceTennis.FieldOfView;

namespace SpaceTennis.LevelBackgrounds
{
    /// <summary>
    /// Backdrop of the help demo level: the help picture tiled down the view, scrolling slowly.
    /// </summary>
    public class HelpBackground : BackgroundRenderer
    {
        private const int height = FieldOfViewHandler.screenHeight;
        private int offset;

        public override void Update(GameTime gameTime)
        {
            offset = (offset + 1) % height;
        }

        public override void Draw(SpriteBatch sb)
        {
            // Two tiles cover the view whatever the offset.
            for (int y = offset - height; y < height; y += height)
            {
                sb.Draw(WorldSpriteHashtable.GetSprite("background/helpbg"),
                    new Rectangle(0, y, FieldOfViewHandler.screenWidth, height), Color.White);
            }
        }
    }
}
