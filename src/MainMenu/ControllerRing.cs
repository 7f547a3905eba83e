/*
 * Draws a four-quadrant ring for controller slots: all quadrants dimmed grey, the quadrant of an
 * assigned controller lit green with an additive glow, or a pulsing question mark when no
 * controller is known. Update only advances the pulse counter. The PlayerIndex overload maps to
 * slot numbers 1 to 4 and delegates to the int overload.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace SpaceTennis.MainMenu
{
    public static class ControllerRing
    {
        static int questionFrame;
        public static void Update()
        {
            questionFrame++;
        }
        /// <summary>
        /// Index 1 is top-left, 2 top-right, 3 bottom-left, and any other value, including 0,
        /// bottom-right; the flips mirror one quadrant texture into each corner, offset 35 pixels
        /// within the ring.
        /// </summary>
        static void getQuadrantForIndex(int index, out SpriteEffects effect, out int X, out int Y)
        {
            switch (index)
            {
                case 1:
                    effect = SpriteEffects.None;
                    X = 0;
                    Y = 0;
                    break;
                case 2:
                    effect = SpriteEffects.FlipHorizontally;
                    X = 35;
                    Y = 0;
                    break;
                case 3:
                    effect = SpriteEffects.FlipVertically;
                    X = 0;
                    Y = 35;
                    break;
                default:
                    effect = SpriteEffects.FlipHorizontally | SpriteEffects.FlipVertically;
                    X = 35;
                    Y = 35;
                    break;
            }
        }
        public static void Draw(SpriteBatch sb, Point ringPt, PlayerIndex controllerIndex, float alpha)
        {
            // Any value outside One to Four leaves 0, which draws only the dull ring.
            int ctrInd = 0;
            switch (controllerIndex)
            {
                case PlayerIndex.One:
                    ctrInd = 1;
                    break;
                case PlayerIndex.Two:
                    ctrInd = 2;
                    break;
                case PlayerIndex.Three:
                    ctrInd = 3;
                    break;
                case PlayerIndex.Four:
                    ctrInd = 4;
                    break;
            }
            Draw(sb, ringPt, ctrInd, alpha);
        }
        public static void Draw(SpriteBatch sb, Point ringPt, int controllerIndex, float alpha)
        {
            //render a dull controller
            for (int i = 0; i < 4; i++)
            {
                SpriteEffects effect;
                int X, Y;
                // With i from 0 to 3, index 0 falls to the default case, so the four corners are
                // each drawn once.
                getQuadrantForIndex(i, out effect, out X, out Y);

                sb.Draw(WorldSpriteHashtable.GetSprite("controllerquadrant"), new Rectangle(ringPt.X + X, ringPt.Y + Y, 40, 40), null, new Color(200, 200, 200) * alpha, 0.0f, Vector2.Zero, effect, 0.0f);
            }
            if (controllerIndex >= 1 && controllerIndex <= 4)
            {
                SpriteEffects effect;
                int X, Y;
                getQuadrantForIndex(controllerIndex, out effect, out X, out Y);

                sb.Draw(WorldSpriteHashtable.GetSprite("controllerquadrant"), new Rectangle(ringPt.X + X, ringPt.Y + Y, 40, 40), null, new Color(151, 193, 51) * alpha, 0.0f, Vector2.Zero, effect, 0.0f);
                // The glow needs additive blending, so the batch is ended, restarted, and then
                // returned to a default Begin; callers must have the batch open and lose any
                // custom settings.
                sb.End();
                sb.Begin(SpriteSortMode.BackToFront, BlendState.Additive);
                sb.Draw(WorldSpriteHashtable.GetSprite("controllerquadrantglow"), new Rectangle(ringPt.X + X - 10, ringPt.Y + Y - 10, 60, 60), null, new Color(181, 223, 81) * alpha, 0.0f, Vector2.Zero, effect, 0.0f);
                sb.End();
                sb.Begin();
            }
            else if (controllerIndex == -1)
            {
                // Opacity swings between 0.5 and 1.0; at 10 updates per radian, one pulse lasts
                // about 63 updates.
                float sinWobble = (float)Math.Sin(questionFrame / 10.0f) * (0.25f) + 0.75f;
                sb.Draw(WorldSpriteHashtable.GetSprite("controllerringunknown"),
                    new Rectangle(
                        ringPt.X + 2, ringPt.Y - 7, 69, 90
                    ), Color.White * sinWobble);
            }
        }
    }
}
