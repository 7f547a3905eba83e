/*
 * Draws a vertically scrolling background from two layers of randomly chosen, randomly mirrored
 * wood strips over a fixed base image. Each layer keeps an array of strips and a negative offset
 * for its top strip. Update pushes the offsets down each frame; when one reaches zero, that
 * layer's strips roll down one slot and a fresh random strip takes the top slot. The arrays are
 * created lazily on the first Update or Draw, whichever comes first.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SpaceTennis.Misc;

namespace SpaceTennis.LevelBackgrounds
{
    public class GearsBackground : BackgroundRenderer
    {
        /// <summary>
        /// Strip heights set both the drawn height of each strip and how far an offset jumps back
        /// when it wraps.
        /// </summary>
        private const int bgWoodHeight = 250;
        private const int fgWoodHeight = 500;

        private const float bgWoodSpeed = 0.5f;
        private const float fgWoodSpeed = 1.0f;

        struct WoodImage
        {
            public Texture2D texture;
            public SpriteEffects mirroring; //Can be none, y-axis-flip, x-axis-flip or both.
        }

        private WoodImage[] bgWood;
        private WoodImage[] fgWood;

        /// <summary>
        /// After each Update these stay within [-height, 0), so the top strip always starts at or
        /// above the top edge.
        /// </summary>
        private float topBgWoodOffset;
        private float topFgWoodOffset;

        private void Initialize()
        {
            bgWood = new WoodImage[4];
            fgWood = new WoodImage[3];

            for (int i=0; i<bgWood.Length;i++)
            {
                bgWood[i] = returnRandomWood(true);
            }

            for (int i=0; i<fgWood.Length;i++)
            {
                fgWood[i] = returnRandomWood(false);
            }

            // Start offsets are -250 to -151 for the back layer and -400 to -201 for the front, so
            // the two layers begin out of step.
            topBgWoodOffset = (-250 + StaticUtilities.getRNG().Next(100));
            topFgWoodOffset = (-400 + StaticUtilities.getRNG().Next(200));
        }

        private WoodImage returnRandomWood(bool isBg)
        {
            WoodImage result = new WoodImage();
            // Next(1,6) yields 1 to 5, matching the gears-bg1..5 and gears-fg1..5 names in the
            // sprite table.
            result.texture = WorldSpriteHashtable.GetSprite("background/gears-" + (isBg ? "bg" : "fg") + StaticUtilities.getRNG().Next(1,6));
            result.mirroring = SpriteEffects.None;
            // Two independent coin flips, so none, horizontal, vertical and both mirrorings each
            // come up a quarter of the time.
            if (StaticUtilities.getRNG().Next(2) == 0)
                result.mirroring |= SpriteEffects.FlipHorizontally;
            if (StaticUtilities.getRNG().Next(2) == 0)
                result.mirroring |= SpriteEffects.FlipVertically;

            return result;
        }

        private void shiftArray(ref WoodImage[] array)
        {
            // Copies from the end backwards so each strip is read before it is overwritten; the
            // last strip drops off and slot 0 keeps a copy of slot 1 until the caller replaces it.
            for (int i = array.Length-1; i > 0; i--)
            {
                array[i] = array[i - 1];
            }
        }

        public override void Update(GameTime gameTime)
        {
            if (bgWood == null)
                Initialize();

            topBgWoodOffset += bgWoodSpeed;

            // Example: a back offset of -200 reaches 0 after 400 updates at 0.5, then wraps to
            // -250 with a new strip on top.
            if (topBgWoodOffset >= 0)
            {
                topBgWoodOffset -= bgWoodHeight;

                shiftArray(ref bgWood);
                bgWood[0] = returnRandomWood(true);
            }

            topFgWoodOffset+=1.0f;

            if (topFgWoodOffset >= 0)
            {
                topFgWoodOffset -= fgWoodHeight;

                shiftArray(ref fgWood);
                fgWood[0] = returnRandomWood(false);
            }
        }

        public override void Draw(SpriteBatch sb)
        {
            if (bgWood == null)
                Initialize();
            sb.Draw(WorldSpriteHashtable.GetSprite("background/gears-bg-a"), new Rectangle(0, 0, 550, 610), new Color(210, 210, 210));
            for (int i = 0; i < bgWood.Length; i++)
            {
                // Strip i sits at offset + height * i, so the four back strips span 1000 pixels.
                // Drawn after the base and before the front layer, they sit between them.
                sb.Draw(bgWood[i].texture, new Rectangle(0, (int)topBgWoodOffset + (bgWoodHeight * i), 550, bgWoodHeight), null, new Color(230,230,230), 0, new Vector2(0, 0), bgWood[i].mirroring, 0);
            }

            for (int i = 0; i < fgWood.Length; i++)
            {
                sb.Draw(fgWood[i].texture, new Rectangle(0, (int)topFgWoodOffset + (fgWoodHeight * i), 550, fgWoodHeight), null, Color.White, 0, new Vector2(0, 0), fgWood[i].mirroring, 0);
            }
        }
    }
}
