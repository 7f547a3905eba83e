/*
 * Animates twelve stars, some big and some small, falling down the screen in coarse steps. Each
 * star respawns above the top once it passes the bottom.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SpaceTennis.FieldOfView;
using SpaceTennis.Misc;

namespace SpaceTennis.LevelBackgrounds
{
    public class RetroBackground : BackgroundRenderer
    {
        private struct BgStar
        {
            public Vector2 position;
            public bool isBigStar;
        }

        private const float speed = 6f;
        private BgStar[] stars;
        private int frameAbsorbCounter;

        public RetroBackground()
        {
            stars = new BgStar[12];
            for (int i = 0; i < stars.Length; i++)
            {
                generateStar(i, true);
            }
        }

        /// <summary>
        /// X is picked from 0 to 529 and Y from -50 to -11, just above view. The initial fill
        /// instead spreads Y over 0 to 599 so the view starts populated. One star in three is big.
        /// </summary>
        private void generateStar(int i, bool initial)
        {
            stars[i].position = new Vector2(StaticUtilities.getRNG().Next(530), StaticUtilities.getRNG().Next(-50, -10));
            if (initial)
                stars[i].position.Y = StaticUtilities.getRNG().Next(600);
            stars[i].isBigStar = StaticUtilities.getRNG().Next(3) == 0;
        }

        public override void Update(GameTime gameTime)
        {
            // The counter runs 1, 2, 3, 0, so stars move only on every fourth call, jumping 6
            // pixels each time.
            frameAbsorbCounter = (frameAbsorbCounter + 1) % 4;
            if (frameAbsorbCounter != 0)
                return;

            for (int i = 0; i < stars.Length; i++)
            {
                stars[i].position.Y += speed;
                if (stars[i].position.Y > 610)
                    generateStar(i, false);
            }
        }

        public override void Draw(SpriteBatch sb)
        {
            // Clears the whole target, so this must be drawn before anything else in the frame.
            sb.GraphicsDevice.Clear(new Color(10, 10, 10));
            for (int i = 0; i < stars.Length; i++)
            {
                if (stars[i].isBigStar)
                {
                    sb.Draw(WorldSpriteHashtable.GetSprite("background/retro-star1"),
                        new Rectangle((int)stars[i].position.X, (int)stars[i].position.Y, 9, 9), Color.White);
                }
                else
                {
                    sb.Draw(WorldSpriteHashtable.GetSprite("background/retro-star2"),
                        new Rectangle((int)stars[i].position.X, (int)stars[i].position.Y, 3, 3), Color.White);
                }
            }
        }
    }
}
