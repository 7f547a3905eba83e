/*
 * Draws numbers as seven-segment digits built from rotated edge and middle sprites, each followed
 * by an additive glow pass. drawNumber splits a number into decimal digits and lays them out right
 * to left from the given point, 32 pixels apart. drawDigit sets which of seven segments are lit in
 * a shared array, draws the lit segments, then restarts the caller's SpriteBatch in additive mode
 * to draw a larger glow over each one. The SpriteBatch must already be begun when these methods
 * are called, and it is left begun with default settings on return, whatever settings the caller
 * used.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SpaceTennis.FieldOfView {
    public static class DigitPainter {
        /// <summary>
        /// Scratch flags for the digit being drawn, cleared at the start of every drawDigit call;
        /// by the draw positions below, index 0 is the top, 1 upper right, 2 lower right, 3 bottom,
        /// 4 lower left, 5 upper left and 6 the middle.
        /// </summary>
        private static bool[] segments = new bool[7];

        public static void drawNumber(SpriteBatch sb, Point rightAlignedPoint, int number, Color digitColour) {
            // Zero is handled on its own because Log10(0) is negative infinity and would not give
            // a digit count.
            if (number == 0) {
                drawDigit(sb, rightAlignedPoint, 0, digitColour);
            } else {
                // Digit count from the base-10 log: for 305, Log10 is about 2.48, so length is 3.
                int length = (int)Math.Log10(number) + 1;
                for (int i = 0; i < length; i++) {
                    // Isolates digit i counting from the right: for 305 and i = 1, 305 mod 100 is
                    // 5, and 5 / 10 = 0.5 truncates to 0; for i = 2, 305 mod 1000 / 100 is 3.05,
                    // giving 3.
                    int digit = (int)((number % Math.Pow(10, i+1)) / Math.Pow(10,i));
                    // The units digit is placed at the given point, and each higher digit sits 32
                    // pixels further left, so the number grows leftward.
                    drawDigit(sb,
                        new Point(rightAlignedPoint.X - i * 32, rightAlignedPoint.Y), 
                        digit, 
                        digitColour);
                }
            }
        }

        public static void drawDigit(SpriteBatch sb, Point digitPoint, int digit, Color digitColour) {
            //work out which lines to draw
            for (int i = 0; i < 7; i++) {
                segments[i] = false;
            }
            // Values outside 0 to 9 match no case and leave every segment off, so nothing is
            // drawn.
            switch (digit) {
                case 0:
                    for (int i = 0; i < 6; i++) {
                        segments[i] = true;
                    }
                    break;
                case 1:
                    segments[1] = true;
                    segments[2] = true;
                    break;
                case 2:
                    segments[0] = segments[1] = segments[3] = segments[4] = segments[6] = true;
                    break;
                case 3:
                    for (int i = 0; i < 4; i++) {
                        segments[i] = true;
                    }
                    segments[6] = true;
                    break;
                case 4:
                    segments[1] = segments[2] = segments[5] = segments[6] = true;
                    break;
                case 5:
                    segments[0] = segments[2] = segments[3] = segments[5] = segments[6] = true;
                    break;
                case 6:
                    for (int i = 0; i < 7; i++) {
                        if (i != 1)
                            segments[i] = true;
                    }
                    break;
                case 7:
                    for (int i = 0; i < 3; i++)
                    {
                        segments[i] = true;
                    }
                    break;
                case 8:
                    for (int i = 0; i < 7; i++) {
                        segments[i] = true;
                    }
                    break;
                case 9:
                    for (int i = 0; i < 7; i++) {
                        if (i != 4)
                            segments[i] = true;
                    }
                    break;
            }

            //draw the digit segments
            if (segments[0]) {
                // Each sprite is centred on its point through its origin, and one edge sprite
                // serves every side by rotation: none for the top, a quarter turn for the right, a
                // half turn for the bottom and three quarters for the left. Segment centres lie
                // between x 0 and 20 and y 2 and 38 from the digit point, inside the 32-pixel step
                // used by drawNumber.
                sb.Draw(WorldSpriteHashtable.GetSprite("digits/digit-edge"),
                    new Rectangle(digitPoint.X + 10, digitPoint.Y + 2, 18, 5),
                    null,
                    digitColour,
                    0f,
                    new Vector2(9, 2),
                    SpriteEffects.None,
                    0);
            }
            if (segments[1]) {
                sb.Draw(WorldSpriteHashtable.GetSprite("digits/digit-edge"),
                    new Rectangle(digitPoint.X + 20, digitPoint.Y + 11, 18, 5),
                    null,
                    digitColour,
                    MathHelper.PiOver2,
                    new Vector2(9, 2),
                    SpriteEffects.None,
                    0);

            }
            if (segments[2]) {
                sb.Draw(WorldSpriteHashtable.GetSprite("digits/digit-edge"),
                    new Rectangle(digitPoint.X + 20, digitPoint.Y + 29, 18, 5),
                    null,
                    digitColour,
                    MathHelper.PiOver2,
                    new Vector2(9, 2),
                    SpriteEffects.None,
                    0);
            }
            if (segments[3]) {
                sb.Draw(WorldSpriteHashtable.GetSprite("digits/digit-edge"),
                    new Rectangle(digitPoint.X + 10, digitPoint.Y + 38, 18, 5),
                    null,
                    digitColour,
                    MathHelper.Pi,
                    new Vector2(9, 2),
                    SpriteEffects.None,
                    0);
            }
            if (segments[4]) {
                sb.Draw(WorldSpriteHashtable.GetSprite("digits/digit-edge"),
                    new Rectangle(digitPoint.X, digitPoint.Y + 29, 18, 5),
                    null,
                    digitColour,
                    MathHelper.TwoPi - MathHelper.PiOver2,
                    new Vector2(9, 2),
                    SpriteEffects.None,
                    0);
            }
            if (segments[5]) {
                sb.Draw(WorldSpriteHashtable.GetSprite("digits/digit-edge"),
                    new Rectangle(digitPoint.X, digitPoint.Y + 11, 18, 5),
                    null,
                    digitColour,
                    MathHelper.TwoPi - MathHelper.PiOver2,
                    new Vector2(9, 2),
                    SpriteEffects.None,
                    0);
            }
            if (segments[6]) {
                sb.Draw(WorldSpriteHashtable.GetSprite("digits/digit-middle"),
                    new Rectangle(digitPoint.X + 10, digitPoint.Y + 20, 18, 7),
                    null,
                    digitColour,
                    0f,
                    new Vector2(9, 3),
                    SpriteEffects.None,
                    0);

            }

            //now draw the glows additively
            sb.End();
            // Ending the batch and restarting it with additive blending makes the glows brighten
            // what is already drawn rather than cover it. This happens twice per digit, so each
            // digit costs two extra batch restarts.
            sb.Begin(SpriteSortMode.BackToFront, BlendState.Additive);
            // Glows use 60% of the digit colour, alpha included; for example, a channel of 200
            // becomes 120.
            Color glowColour = digitColour * 0.6f;
            if (segments[0]) {
                // Glow sprites share the segment centres and rotations but are larger, 28 by 15
                // instead of 18 by 5, with origins matched to their own size.
                sb.Draw(WorldSpriteHashtable.GetSprite("digits/digit-edge-glow"),
                    new Rectangle(digitPoint.X + 10, digitPoint.Y + 2, 28, 15),
                    null,
                    glowColour,
                    0f,
                    new Vector2(12, 5),
                    SpriteEffects.None,
                    0);
            }
            if (segments[1]) {
                sb.Draw(WorldSpriteHashtable.GetSprite("digits/digit-edge-glow"),
                    new Rectangle(digitPoint.X + 20, digitPoint.Y + 11, 28, 15),
                    null,
                    glowColour,
                    MathHelper.PiOver2,
                    new Vector2(12, 5),
                    SpriteEffects.None,
                    0);

            }
            if (segments[2]) {
                sb.Draw(WorldSpriteHashtable.GetSprite("digits/digit-edge-glow"),
                    new Rectangle(digitPoint.X + 20, digitPoint.Y + 29, 28, 15),
                    null,
                    glowColour,
                    MathHelper.PiOver2,
                    new Vector2(12, 5),
                    SpriteEffects.None,
                    0);
            }
            if (segments[3]) {
                sb.Draw(WorldSpriteHashtable.GetSprite("digits/digit-edge-glow"),
                    new Rectangle(digitPoint.X + 10, digitPoint.Y + 38, 28, 15),
                    null,
                    glowColour,
                    MathHelper.Pi,
                    new Vector2(12, 5),
                    SpriteEffects.None,
                    0);
            }
            if (segments[4]) {
                sb.Draw(WorldSpriteHashtable.GetSprite("digits/digit-edge-glow"),
                    new Rectangle(digitPoint.X, digitPoint.Y + 29, 28, 15),
                    null,
                    glowColour,
                    MathHelper.TwoPi - MathHelper.PiOver2,
                    new Vector2(12, 5),
                    SpriteEffects.None,
                    0);
            }
            if (segments[5]) {
                sb.Draw(WorldSpriteHashtable.GetSprite("digits/digit-edge-glow"),
                    new Rectangle(digitPoint.X, digitPoint.Y + 11, 28, 15),
                    null,
                    glowColour,
                    MathHelper.TwoPi - MathHelper.PiOver2,
                    new Vector2(12, 5),
                    SpriteEffects.None,
                    0);
            }
            if (segments[6]) {
                sb.Draw(WorldSpriteHashtable.GetSprite("digits/digit-middle-glow"),
                    new Rectangle(digitPoint.X + 10, digitPoint.Y + 20, 28, 16),
                    null,
                    glowColour,
                    0f,
                    new Vector2(11, 6),
                    SpriteEffects.None,
                    0);
            }

            // Calling Begin with no arguments resumes default drawing; any custom sort, blend or
            // transform the caller had set is not restored.
            sb.End();
            sb.Begin();
        }
    }
}
