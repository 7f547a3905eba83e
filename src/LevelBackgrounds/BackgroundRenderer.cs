/*
 * Defines the per-frame contract for level backgrounds: Update advances state, Draw renders, with
 * optional hooks before and atop it.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SpaceTennis.LevelBackgrounds
{
    public abstract class BackgroundRenderer
    {
        public abstract void Update(GameTime gameTime);

        public abstract void Draw(SpriteBatch sb);
        public virtual void preDraw(SpriteBatch sb) { }
        public virtual void drawAtop(SpriteBatch sb) { }
    }
}
