/*
 * Reveals a list of coloured text lines as a typewriter dialogue box, showing up to three lines at
 * a time and letting the first controller's A button skip ahead or open the next box. Lines are
 * added with addLine before updating. Update steps a state machine once per frame that moves
 * currentChar and currentLine forward, while Draw renders the lines from topLine to currentLine in
 * full plus the current line up to currentChar. Callers poll getIsDone to see that a box is fully
 * shown, and getIsDismissed to see that the player has closed the last one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using SpaceTennis.Audio;

namespace SpaceTennis.Misc
{
    public class TextWriter
    {
        /// <summary>
        /// The flow runs START, then alternates WAIT_FOR_CHAR and PRINT_CHAR until the box is full,
        /// then DONE_WHOLE_BOX waits for A, and CLEAR_BOX either opens the next box or goes to
        /// DONE. Pressing A during typing goes to DISPLAY_WHOLE_BOX.
        /// </summary>
        private enum states { START, WAIT_FOR_CHAR, PRINT_CHAR, DISPLAY_WHOLE_BOX, DONE_WHOLE_BOX, CLEAR_BOX, DONE };

        /// <summary>
        /// Milliseconds of game time that must pass before each reveal step.
        /// </summary>
        private const int characterWait = 15;
        private const int charactersPerTick = 2;
        private const int linesToDisplay = 3;

        List<TextWriterLine> text;
        states currentState;

        Vector2 textboxOffset;

        int currentLine;
        int topLine;
        int currentChar;

        private bool isDone;
        private bool isDismissed;
        private bool playerControl;

        // The next key they press shouldn't count
        private bool isKeyPressedForNextLine;

        private int stateTime;

        public TextWriter()
        {
            text = new List<TextWriterLine>();
            textboxOffset = new Vector2(100, 450); // Default
            isKeyPressedForNextLine = false;
            playerControl = true;
            reset();
        }

        /// <summary>
        /// Rewinds to the first line and the START state but keeps the lines, text offset and
        /// player control setting.
        /// </summary>
        public void reset()
        {
            isDone = false;
            isDismissed = false;
            currentState = states.START;
            currentLine = 0;
            topLine = 0;
            currentChar = 0;
            stateTime = 0;
        }

        public void setTextOffset(Vector2 offset)
        {
            textboxOffset = offset;
        }

        public void setPlayerControl(bool control)
        {
            playerControl = control;
        }

        public bool getIsDismissed()
        {
            return isDismissed;
        }

        /// <summary>
        /// True only while the state is DONE_WHOLE_BOX, that is, while a fully shown box waits for
        /// the player.
        /// </summary>
        public bool getIsDone()
        {
            return currentState == states.DONE_WHOLE_BOX;
        }

        public void addLine(TextWriterLine aString)
        {
            text.Add(aString);
        }

        private bool isNextKeyPressed()
        {
            if (!playerControl)
                return false;
           
            return ControllerHandler.players[0].getIsAHeld();
        }

        /// <summary>
        /// A line is the last in its box when it is the third line from topLine or the final line
        /// of the text.
        /// </summary>
        private bool isLastLine()
        {
            return (currentLine == topLine + linesToDisplay - 1 || currentLine == text.Count - 1);
        }

        private void playNextBoxSound()
        {
            MusicHandler.playSoundEffect("andmenuhover");
        }

        public void Update(GameTime gameTime)
        {
            switch(currentState)
            {
                case states.START:
                    // Marks the button as already held so a press carried over from earlier input
                    // does not skip the first box; the flag clears once A is released.
                    isKeyPressedForNextLine = true;
                    currentState = states.WAIT_FOR_CHAR;
                    break;
                case states.WAIT_FOR_CHAR:
                    if (isNextKeyPressed() && !isKeyPressedForNextLine)
                    {
                        stateTime = 0;
                        currentState = states.DISPLAY_WHOLE_BOX;
                        break;
                    }
                    else if (!isNextKeyPressed())
                        isKeyPressedForNextLine = false;

                    stateTime += (int)gameTime.ElapsedGameTime.TotalMilliseconds;
                    if(stateTime >= characterWait)
                    {
                        stateTime = 0;
                        currentState = states.PRINT_CHAR;
                    }
                    break;
                case states.PRINT_CHAR:
                    if (isNextKeyPressed() && !isKeyPressedForNextLine)
                    {
                        currentState = states.DISPLAY_WHOLE_BOX;
                        break;
                    }
                    else if (!isNextKeyPressed())
                        isKeyPressedForNextLine = false;

                    // currentChar is an index, so GetLength() - 1 means the whole line is shown.
                    if (isLastLine() && (currentChar >= text[currentLine].GetLength() - 1))
                    {
                        // If A is still held from the press that opened this box,
                        // DISPLAY_WHOLE_BOX waits for its release first, so the held button does
                        // not close the box at once.
                        if(isKeyPressedForNextLine)
                            currentState = states.DISPLAY_WHOLE_BOX;
                        else
                            currentState = states.DONE_WHOLE_BOX;
                    }
                    else
                    {
                        if(currentChar >= text[currentLine].GetLength() - 1)
                        {
                            currentChar = 0;
                            currentLine++;
                        }
                        else
                        {
                            // Advances two characters and clamps to the last index; a 5-character
                            // line goes 0, 2, 4 and then moves to the next line.
                            currentChar += charactersPerTick;
                            if (currentChar >= text[currentLine].GetLength() - 1)
                                currentChar = text[currentLine].GetLength() - 1;
                        }
                        currentState = states.WAIT_FOR_CHAR;
                    }
                    break;
                case states.DISPLAY_WHOLE_BOX:
                    currentLine = topLine + linesToDisplay - 1;
                    if(currentLine >= text.Count)
                        currentLine = text.Count - 1;
                    currentChar = text[currentLine].GetLength() - 1;

                    if (!isNextKeyPressed())
                        currentState = states.DONE_WHOLE_BOX;
                    break;
                case states.DONE_WHOLE_BOX:
                    if (currentLine >= text.Count - 1)
                        isDone = true;

                    if (isNextKeyPressed())
                    {
                        isKeyPressedForNextLine = true;
                        currentState = states.CLEAR_BOX;
                    }
                    break;
                case states.CLEAR_BOX:
                    if (currentLine >= text.Count - 1)
                    {
                        currentState = states.DONE;
                        break;
                    }

                    playNextBoxSound();

                    topLine = currentLine + 1;
                    currentLine = topLine;
                    currentChar = 0;
                    currentState = states.WAIT_FOR_CHAR;
                    break;
                case states.DONE:
                    isDismissed = true;
                    break;
            }
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            // Lines from topLine up to, but not including, currentLine are complete and drawn
            // whole, with each coloured segment placed after the measured width of the ones before
            // it.
            for(int iLine = 0; iLine < currentLine - topLine; iLine++)
            {
                float x = 0;

                foreach (ColourText aString in text[iLine + topLine])
                {
                    spriteBatch.DrawString(FontHandler.smallText, aString.text, new Vector2(textboxOffset.X + x, textboxOffset.Y + (iLine * FontHandler.smallText.LineSpacing) - 3), aString.colour);
                    x += FontHandler.smallText.MeasureString(aString.text).X;
                }
            }

            if (currentLine < text.Count)
            {
                // currentChar + 1 characters are shown, taken across the segments in order; with
                // segments "Hi " and "there" and currentChar 4, this draws "Hi " and "th".
                int numberOfCharactersRemaining = currentChar + 1;
                float currentX = 0;

                foreach (ColourText aString in text[currentLine])
                {
                    int numberOfCharactersToTake = numberOfCharactersRemaining;
                    if (numberOfCharactersRemaining > aString.text.Length)
                        numberOfCharactersToTake = aString.text.Length;

                    string subString = aString.text.Substring(0, numberOfCharactersToTake);

                    spriteBatch.DrawString(FontHandler.smallText, subString, new Vector2(textboxOffset.X + currentX, textboxOffset.Y + ((currentLine - topLine) * FontHandler.smallText.LineSpacing) - 3), aString.colour);

                    numberOfCharactersRemaining -= numberOfCharactersToTake;
                    if (numberOfCharactersRemaining <= 0)
                        break;

                    currentX += FontHandler.smallText.MeasureString(subString).X;
                }
            }
        }
    }
}
