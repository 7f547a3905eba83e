/*
 * Represents a line of text as a list of coloured runs, with a helper that builds a one-run line
 * in a fixed green.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace SpaceTennis.Misc {
    public struct ColourText {
        public Color colour;
        public string text;

        public ColourText(Color aColour, string aText) {
            colour = aColour;
            text = aText;
        }
    }

    public class TextWriterLine : List<ColourText> {
        /// <summary>
        /// Counts characters across all runs, ignoring colour.
        /// </summary>
        public int GetLength() {
            int length = 0;
            foreach (ColourText t in this) {
                length += t.text.Length;
            }
            return length;
        }

        public static TextWriterLine simpleLine(string text) {
            ColourText ct;
            ct.text = text;
            ct.colour = new Color(135, 240, 135);
            TextWriterLine twl = new TextWriterLine();
            twl.Add(ct);
            return twl;
        }
    }
}
