/*
 * Loads the small and large sprite fonts from the content pipeline into static fields, which other
 * code reads once Initialize has run.
 */
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace SpaceTennis
{
    public static class FontHandler
    {
        public static SpriteFont smallText;
        public static SpriteFont bigText;

        public static void Initialize(ContentManager contentMan)
        {
            smallText = contentMan.Load<SpriteFont>("fonts/SmallTextFont");
            bigText = contentMan.Load<SpriteFont>("fonts/BigTextFont");
        }
    }
}
