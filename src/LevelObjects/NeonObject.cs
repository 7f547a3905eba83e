/*
 * Base for neon-styled objects: each instance picks one of five tint colours at construction and
 * draws a tinted sprite followed by a glow sprite blended additively. A repeat call to redoColour
 * always moves to a colour different from the current one, and the drawing routine restarts the
 * caller's sprite batch twice.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SpaceTennis.FieldOfView;
using SpaceTennis.LevelObjects;
using SpaceTennis.Misc;

namespace SpaceTennis.LevelObjects
{
    public abstract class NeonObject : SpaceRendererObject
    {
        //array of unique colours
        protected static Color[] neonLights = { new Color(220, 100, 210), new Color(100, 210, 210),  new Color(225, 110, 110), new Color(110, 220, 120), new Color(220, 190, 100) };
        private int colourIndex = -1; //start at an invalid integer, do not use in neon subclasses

        //call at least once to ensure colour
        public NeonObject()
        {
            redoColour();
        }

        /// <summary>
        /// Uses the colour picked by redoColour; the other overload takes an explicit index, which
        /// must be 0 to 4 for neonLights.
        /// </summary>
        protected void drawNeon(SpriteBatch sb, string objectImg, string objectGlow, Rectangle drawRect, float rotation, Vector2 origin)
        {
            drawNeon(sb, objectImg, objectGlow, drawRect, rotation, origin, colourIndex);
        }

        /// <summary>
        /// The batch must already be begun on entry; it is ended, the glow is drawn in its own
        /// additive batch sorted back to front, and a batch with default settings is left begun, so
        /// any custom sort or blend state the caller had is not restored.
        /// </summary>
        protected void drawNeon(SpriteBatch sb, string objectImg, string objectGlow, Rectangle drawRect, float rotation, Vector2 origin, int tintIndex)
        {
            sb.Draw(WorldSpriteHashtable.GetSprite(objectImg), drawRect, null, neonLights[tintIndex], rotation, origin, SpriteEffects.None, 0);
            
                //additive blend state
            sb.End();
            sb.Begin(SpriteSortMode.BackToFront, BlendState.Additive);
            sb.Draw(WorldSpriteHashtable.GetSprite(objectGlow), drawRect, null, neonLights[tintIndex], rotation, origin, SpriteEffects.None, 0);
            
            sb.End();
            sb.Begin();
        }

        //do once per neon
        protected void redoColour()
        {
            // Retries until the index differs from the current one; the first call, with
            // colourIndex still -1, accepts any of the five, while later calls need at least two
            // entries to finish.
            int newIndex = -1;
            do
            {
                newIndex = StaticUtilities.getRNG().Next(neonLights.Length);
            } while (newIndex == colourIndex);
            colourIndex = newIndex;
        }
    }
}
