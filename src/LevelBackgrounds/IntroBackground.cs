/*
 * Scrolls a tiled backdrop downward: a 400-pixel centre strip moves 12 pixels per update, and two
 * 110-pixel side strips move 13, with the right strip mirrored. Each offset wraps at its tile
 * height, and Draw starts one tile above the screen so the tiles always cover it.
 */
using Microsoft.Xna.Framework.Graphics;

namespace SpaceTennis.LevelBackgrounds {
    public class IntroBackground : BackgroundRenderer {
        private const int centreBgHeight = 270, sideBgHeight = 293;
        private int centreBgOffset, sideBgOffset = 140;

        public override void Update(Microsoft.Xna.Framework.GameTime gameTime) {
            centreBgOffset = (centreBgOffset + 12) % centreBgHeight;
            sideBgOffset = (sideBgOffset + 13) % sideBgHeight;
        }

        public override void Draw(SpriteBatch sb) {
            // Example: offset 100 draws centre tiles at -170, 100 and 370, and the last one
            // reaches 640, so rows 0..599 are covered.
            for (int i = (-1 * centreBgHeight) + centreBgOffset; i < 600; i += centreBgHeight) {
                sb.Draw(WorldSpriteHashtable.GetSprite("background/introbg-centre"), new Microsoft.Xna.Framework.Rectangle(64, i, 400, centreBgHeight), Microsoft.Xna.Framework.Color.White);
            }
            for (int i = (-1 * sideBgHeight) + sideBgOffset; i < 600; i += sideBgHeight) {
                sb.Draw(WorldSpriteHashtable.GetSprite("background/introbg-side"), new Microsoft.Xna.Framework.Rectangle(-46, i, 110, sideBgHeight), Microsoft.Xna.Framework.Color.White);
                sb.Draw(WorldSpriteHashtable.GetSprite("background/introbg-side"), new Microsoft.Xna.Framework.Rectangle(464, i, 110, sideBgHeight), null, Microsoft.Xna.Framework.Color.White, 0.0f, Microsoft.Xna.Framework.Vector2.Zero, SpriteEffects.FlipHorizontally, 0.0f);
            }
        }
    }
}
