/*
 * Runs a radio message from the Commander at the start or end of certain levels, drawn inside a
 * dark panel that unfolds around the text and folds away afterwards. reset picks the script for a
 * level and moment. Update then moves a static state machine forward one stage per call: a sound
 * cue, the panel widening and then growing taller, the TextWriter running until the player
 * dismisses it, and the panel collapsing in reverse order. Draw reads the same shared state and
 * rectangle, and isDone lets the caller wait for DONE. Call reset before the first Update, because
 * the default state is OPEN_SOUND and that sequence leads into writer.Update.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using SpaceTennis.Misc;
using SpaceTennis.Audio;

namespace SpaceTennis.FieldOfView
{
    public static class CommanderDialogue
    {
        /// <summary>
        /// Stages run in declaration order and Update only ever advances one stage per call. DONE
        /// has no case, so it stays put until the next reset.
        /// </summary>
        private enum State
        {
            OPEN_SOUND,
            OPEN_TEXT_HORIZ,
            OPEN_TEXT_VERT,
            IN_DIALOGUE,
            CLOSE_TEXT_VERT,
            CLOSE_TEXT_HORIZ,
            DONE
        }
        /// <summary>
        /// Update and Draw share these fields. writer is null outside a dialogue, and Draw only
        /// touches it during IN_DIALOGUE.
        /// </summary>
        private static State currentState;
        private static TextWriter writer = null;

        /// <summary>
        /// Panel bounds in screen pixels. OPEN_SOUND sets the starting value, and each open or
        /// close stage resizes the panel about a fixed centre.
        /// </summary>
        private static Rectangle bgRect;
        
        /// <summary>
        /// isBeginning selects the message shown before the level rather than after it. A level
        /// with no script for that moment leaves writer null and goes straight to DONE, so a caller
        /// can wait on isDone in every case.
        /// </summary>
        public static void reset(int levelNumber, bool isBeginning)
        {
            // Cleared first so that a level or moment without a script does not reuse the previous
            // message.
            writer = null;
            switch (levelNumber)
            {
                case -10:
                    if (isBeginning)
                    {
                        writer = new TextWriter();
                        addLn(writer, "Greetings, cadets. This is your Commander speaking.");
                        addLn(writer, "");
                        addLn(writer, "");
                        addLn(writer, "Your mission, should you choose to accept it, is to deliver");
                        addLn(writer, "a chunk of Galratec to Base-51 for research.");
                        addLn(writer, "");
                        addLn(writer, "And if you don't accept it, too bad. I'm the Commander and I");
                        addLn(writer, "say you're doing this mission.");
                        addLn(writer, "");
                        addLn(writer, "Galratec has the potential to unlock the secrets of cold");
                        addLn(writer, "fusion. Unfortunately, it tends to explode when it touches");
                        addLn(writer, "anything for a short period.");
                        addLn(writer, "The solution we came up with, within budget, was a system");
                        addLn(writer, "where the Galratec is swiftly shot between your two ships.");
                        addLn(writer, "");
                        addLn(writer, "One ship shoots the Galratec, the other catches it. But");
                        addLn(writer, "if you're too slow, the Galratec will blow up your ship,");
                        addLn(writer, "or get lost in space.");
                        addLn(writer, "Try not to die, your life insurance doesn't cover");
                        addLn(writer, "Galratec-related death. Over.");
                    }
                    break;

                case 0:
                    // This script is built only when isMastermind is false and
                    // getUnlockedLevels(false) returns zero or less; otherwise level 0 gets no
                    // dialogue at either moment.
                    if (!FieldOfViewHandler.isMastermind && SaveGameHandler.gameData.getUnlockedLevels(false) <= 0)
                    {
                        writer = new TextWriter();
                        if (isBeginning)
                        {
                            addLn(writer, "Cadets! Let me just remind you once more of your objective.");
                            addLn(writer, "");
                            addLn(writer, "");
                            addLn(writer, "When your ship has the Galratec, press A to shoot it");
                            addLn(writer, "towards your partner. Your partner must then collect it.");
                            addLn(writer, "");
                            addLn(writer, "Don't hold onto the Galratec for too long, or else it will");
                            addLn(writer, "explode your ship and you must wait before respawning.");
                            addLn(writer, "");
                            addLn(writer, "However, if you hold onto the Galratec for longer before");
                            addLn(writer, "shooting, you'll get more points.");
                            addLn(writer, "");
                            addLn(writer, "Also, don't forget about your invincibility shield. That");
                            addLn(writer, "purple bar up top represents how much power your shield");
                            addLn(writer, "has remaining.");
                            addLn(writer, "Your shield can absorb damage taken from external");
                            addLn(writer, "obstacles. Activate it by holding down the trigger pictured");
                            addLn(writer, "next to the purple bar.");
                            addLn(writer, "Be careful out there. Over.");
                        }
                        else
                        {
                            addLn(writer, "Watch out, you're heading towards a wormhole!");
                            addLn(writer, "");
                            addLn(writer, "");
                            addLn(writer, "If you drive into that, who knows what weird stuff you'll");
                            addLn(writer, "see inside...");
                        }
                    }
                    break;
                
                case 3:
                    if (!isBeginning)
                    {
                        writer = new TextWriter();
                        addLn(writer, "How are you, cadets? Still alive and kicking, I hope!");
                        addLn(writer, "");
                        addLn(writer, "");
                        addLn(writer, "To be honest, I thought you'd both be dead by now, but I");
                        addLn(writer, "didn't tell you so that I wouldn't discourage you.");
                        addLn(writer, "");
                        addLn(writer, "It gets harder from now on, so stay focused!");
                    }
                    break;

                case 6:
                    if (!isBeginning)
                    {
                        writer = new TextWriter();
                        addLn(writer, "Cadets, I can see on my radar that you're approaching");
                        addLn(writer, "Base-51 now.");
                        addLn(writer, "");
                        addLn(writer, "The mission is almost accomplished, don't screw it");
                        addLn(writer, "up.");
                    }
                    break;

                case 7:
                    if (!isBeginning)
                    {
                        writer = new TextWriter();
                        addLn(writer, "Well done, cadets. You've delivered the Galratec in");
                        addLn(writer, "one piece, thus allowing us to research its benefits.");
                        addLn(writer, "");
                        addLn(writer, "It's a historic day for our entire network of bases.");
                        addLn(writer, "Soon, we'll have enough energy to expand our reach in");
                        addLn(writer, "the universe.");
                        addLn(writer, "As for you two, well... I guess you can do whatever you");
                        addLn(writer, "want now. Don't bother returning the ships, they were");
                        addLn(writer, "decommissioned rust-buckets anyway.");
                        addLn(writer, "Mission accomplished. Over and out.");

                        // This flag is set while the final message is being built, so it changes
                        // as soon as the end-of-level dialogue is prepared, not when the player
                        // dismisses it.
                        LevelBackgrounds.Base51Background.isReachingEnd = true;
                    }
                    break;
            }
            // The text offset and the OPEN_SOUND start apply only when a script exists. The offset
            // places the text inside the panel that Update opens.
            if (writer != null)
            {
                writer.setTextOffset(new Vector2(220 - 15, 450));
                currentState = State.OPEN_SOUND;
            }
            else
            {
                currentState = State.DONE;
            }
        }

        /// <summary>
        /// Wraps each string as a simple TextWriterLine; an empty string adds a blank row for
        /// spacing.
        /// </summary>
        private static void addLn(TextWriter writer, string str)
        {
            writer.addLine(TextWriterLine.simpleLine(str));
        }

        public static void Update(GameTime gameTime)
        {
            switch (currentState)
            {
                // Plays the opening cue once and starts the panel as a zero-width strip, 3 pixels
                // high, at x 640 and y 502.
                case State.OPEN_SOUND:
                    MusicHandler.playSoundEffect("dialogueopenstatic");
                    currentState = State.OPEN_TEXT_HORIZ;

                    bgRect = new Rectangle(640, 502, 0, 3);
                    break;

                // Each call adds 28 to the width and moves X left by half that, so the strip
                // widens evenly around x 640. After 32 calls the width is 896, which passes 880,
                // and X is 640 - 448 = 192.
                case State.OPEN_TEXT_HORIZ:
                    bgRect.Width += 28;
                    bgRect.X -= 14;
                    if (bgRect.Width > 880)
                        currentState = State.OPEN_TEXT_VERT;
                    break;

                // Same centred growth vertically, 6 pixels per call starting from 3. After 20
                // calls the height is 123 and Y has moved up 60, to 442.
                case State.OPEN_TEXT_VERT:
                    bgRect.Height += 6;
                    bgRect.Y -= 3;
                    if (bgRect.Height > 120)
                        currentState = State.IN_DIALOGUE;
                    break;

                // The writer is dropped as soon as it reports dismissal, because neither the
                // closing stages nor Draw use it.
                case State.IN_DIALOGUE:
                    writer.Update(gameTime);
                    if (writer.getIsDismissed())
                    {
                        MusicHandler.playSoundEffect("dialogueclosestatic");
                        currentState = State.CLOSE_TEXT_VERT;
                        writer = null; 
                    }
                    break;

                // The panel shrinks twice as fast as it opened. From 123 the height reaches
                // exactly 3 after 10 calls, which is not below 3. An 11th call takes it to -9,
                // which is clamped back to a 3-pixel strip before the horizontal collapse.
                case State.CLOSE_TEXT_VERT:
                    bgRect.Height -= 12;
                    bgRect.Y += 6;
                    if (bgRect.Height < 3)
                    {
                        bgRect.Height = 3;
                        currentState = State.CLOSE_TEXT_HORIZ;
                    }
                    break;

                // From 896, 22 calls leave 16 pixels. The 23rd call goes to -24, which is clamped
                // to 0 before the sequence ends.
                case State.CLOSE_TEXT_HORIZ:
                    bgRect.Width -= 40;
                    bgRect.X += 20;
                    if (bgRect.Width < 0)
                    {
                        bgRect.Width = 0;
                        currentState = State.DONE;
                    }
                    break;
            }
        }

        public static void Draw(SpriteBatch sb)
        {
            // Nothing is drawn before the first Update of a sequence, when bgRect has not yet been
            // set for it, or after the sequence is done.
            if (currentState == State.OPEN_SOUND || currentState == State.DONE)
                return;
            
            FieldOfViewHandler.drawScreenBackground(sb, bgRect, new Color(10, 20, 10), new Color(5, 20, 5));

            switch (currentState)
            {
                case State.IN_DIALOGUE:
                    writer.Draw(sb);
                    // The A-button prompt appears only after the writer reports that its text has
                    // finished.
                    if (writer.getIsDone())
                    {
                        sb.Draw(WorldSpriteHashtable.GetSprite("button-a"), new Rectangle(1050, 545, 40, 40), Color.White);
                    }
                    break;
            }


        }

        /// <summary>
        /// The caller polls this to know when the dialogue is over. It returns true straight after
        /// reset when the level has no script for that moment.
        /// </summary>
        public static bool isDone()
        {
            return currentState == State.DONE;
        }
    }
}
