/*
 * Static drawing helpers: a loading message over a black backdrop, both faded by alpha, and an
 * opaque black title-safe frame.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SpaceTennis.Worldmap
{
    public static class LevelLoadingScreen
    {
        public static void Draw(SpriteBatch sb, float alpha)
        {
            DrawBlackScreen(sb, alpha);
            sb.DrawString(FontHandler.bigText, "Generating Level...", new Vector2(430, 300), Color.White * alpha);

            sb.DrawString(FontHandler.smallText, "Levels are procedurally generated. You'll get a", new Vector2(300, 450), Color.White * alpha);
            sb.DrawString(FontHandler.smallText, "different level each time you play!", new Vector2(370, 490), Color.White * alpha);
        }

        public static void DrawBlackScreen(SpriteBatch sb, float alpha)
        {
            sb.Draw(WorldSpriteHashtable.GetSprite("whitepixel"), new Rectangle(0, 0, 1300, 750), Color.Black * alpha);
        }

        public static void DrawTitleSafeBorder(SpriteBatch sb)
        {
            // Each pass draws two bars. Side bars sit at x 0 and 1184 and are 97 wide. Top and
            // bottom bars sit at y 0 and 660, are 60 high and run from x 97. Together they frame
            // the area x 97 to 1184, y 60 to 660.
            for (int i = 0; i < 2; ++i)
            {
                sb.Draw(WorldSpriteHashtable.GetSprite("whitepixel"), new Rectangle(i * 1184, 0, 97, 720), Color.Black);//left and right
                sb.Draw(WorldSpriteHashtable.GetSprite("whitepixel"), new Rectangle(97, i * 660, 1090, 60), Color.Black);//up and down
            }
        }
    }
}
