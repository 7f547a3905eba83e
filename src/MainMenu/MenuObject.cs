using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using SpaceTennis.FieldOfView;

namespace SpaceTennis.MainMenu {
    /// <summary>
    /// Bit of a monster! Acts as a blueprint for menus that appear on the main menu screen. Gives a framework where
    /// a menu has different states, and will behave differently depending on that state. There are methods for what the class
    /// should do depending on information it's given (eg a selection has been made spits out an ID). Easiest to understand by
    /// looking at MainMenuScreen and relevant classes, which just create instances of a MenuObject.
    /// </summary>
    public abstract class MenuObject
    {
        /// <summary>
        /// The selection highlight contracts over 12 frames; onSelection fires after frame 25.
        /// </summary>
        private const int bgContractFrames = 12;

        protected MenuObject.State currentState;

        /// <summary>
        /// The point the menu will remain in when it is in the interactive state
        /// </summary>
        private Point originalTopLeftPt;

        /// <summary>
        /// Track the actual point which may dynamically change
        /// </summary>
        private Point topLeftPt;
        private int width;

        /*
         * Used to track animations
         */
        private int animationFrame;
        private float menuAlpha;

        /*
         * List of all the labels for the different parts of the menu. These must be the same in all states in order
         * to animate the menu moving across the screen
         * 
         * The structure stores an id, and a label. The id is what our parent class that instantiated the MenuObject uses to
         * identify which item was selected (we decouple information where the user is expecting to see a label)
         */
        private List<MenuItemData> labels;
        private int selectedIndex;

        /*
         * General variables used to set up animations
         */
        private static float animationTopYDelta;
        private static float animationTopY;
        private static float animationBottomY;
        private static float animationBottomYDelta;
        private static int selectedLabelWidth;

        protected abstract void onSelection(string selectedId);
        protected abstract bool onGoBack();
        protected abstract void onDisplay();
        protected abstract void onHoverChange(string selectedId);

        /// <summary>
        /// Why would you ever attempt to change something across multiple states? Because this was easier ;)
        /// </summary>
        protected void addLabel(string id, string label)
        {
            labels.Add(new MenuItemData(id, label));
        }

        protected void changeLabel(string oldId, string newId, string newLabel)
        {
            for (int i = 0; i < labels.Count; i += 1)
            {
                if (labels[i].ID == oldId)
                {
                  // MenuItemData is a struct, so the copy must be written back into the list for
                  // the change to stick.
                  MenuItemData x = labels[i];
                  x.ID = newId;
                  x.label = newLabel;
                  labels[i] = x;
                  return;
                }
            }
        }

        public string getSelected()
        {
            return labels[selectedIndex].ID;
        }

        public MenuObject(Point topLeftPt, int width)
        {
            this.topLeftPt = originalTopLeftPt = topLeftPt;
            this.width = width;

            labels = new List<MenuItemData>();

            animationFrame = 0;
            currentState = State.OFFSCREEN;
            menuAlpha = 1.0f;
        }

        public virtual void Update()
        {
            if (currentState == State.OFFSCREEN)
            {
                return;
            }

            //Animate
            animationFrame++;
            switch (currentState)
            {
                case State.INTERACTIVE:
                    if (ControllerHandler.players[0].getIsDownPressed())
                    {
                        Audio.MusicHandler.playSoundEffect("andmenuhover");

                        // Wraps from the last item to the first; an empty label list would divide
                        // by zero here.
                        selectedIndex = ++selectedIndex % labels.Count;

                        onHoverChange(labels[selectedIndex].ID);
                    }
                    else if (ControllerHandler.players[0].getIsUpPressed())
                    {
                        Audio.MusicHandler.playSoundEffect("andmenuhover");

                        selectedIndex--;
                        if (selectedIndex < 0)
                        {
                            selectedIndex = labels.Count - 1;
                        }

                        onHoverChange(labels[selectedIndex].ID);
                    }
                    else if (ControllerHandler.players[0].getIsAPressed())
                    {
                        startSelectedAnim();
                    }
                    else if (ControllerHandler.players[0].getIsBOrBackPressed())
                    {
                        // A subclass may refuse to leave by returning false, and the menu then
                        // stays interactive.
                        if (this.onGoBack())
                        {
                            currentState = State.MOVE_AWAY_BACK;
                        }
                    }
                    break;
                case State.SELECTED_ANIM:
                    if (animationFrame < bgContractFrames)
                    {
                        animationTopY += animationTopYDelta;
                        animationBottomY += animationBottomYDelta;
                    }

                    if (animationFrame > 25)
                    {
                        onSelection(labels[selectedIndex].ID);

                        currentState = State.MOVE_AWAY_SELECTED;
                    }
                    break;
                case State.MOVE_AWAY_SELECTED:
                case State.MOVE_AWAY_BACK:
                    // Back slides right and forward slides left, 25 pixels a frame, fading over 20
                    // frames.
                    topLeftPt.X += ((currentState == State.MOVE_AWAY_BACK) ? 1 : -1) * 25;

                    menuAlpha -= 0.05f;
                    if (menuAlpha < 0)
                    {
                        currentState = State.OFFSCREEN;
                        menuAlpha = 0;
                    }
                    break;
                case State.MOVE_ON_SELECTED:
                    topLeftPt.X -= 25;

                    menuAlpha += 0.05f;

                    // Moving on starts 500 pixels away, so after 20 steps of 25 it reaches the
                    // rest point and snaps there exactly.
                    if (topLeftPt.X <= originalTopLeftPt.X)
                    {
                        menuAlpha = 1.0f;
                        topLeftPt.X = originalTopLeftPt.X;

                        currentState = State.INTERACTIVE;
                    }
                    break;
                case State.MOVE_ON_BACK:
                    topLeftPt.X += 25;

                    menuAlpha += 0.05f;

                    if (topLeftPt.X >= originalTopLeftPt.X)
                    {
                        menuAlpha = 1.0f;
                        topLeftPt.X = originalTopLeftPt.X;

                        currentState = State.INTERACTIVE;
                    }
                    break;
            }
        }

        public void goBackHere()
        {
            Audio.MusicHandler.playSoundEffect("andmenuback");

            // Coming back slides in from the left, the opposite of moveOnHere, which comes from
            // the right.
            topLeftPt.X = originalTopLeftPt.X - 500;
            menuAlpha = 0;
            currentState = State.MOVE_ON_BACK;

            onHoverChange(labels[selectedIndex].ID);
            onDisplay();
        }

        public void moveOnHere()
        {
            // Only a fresh entry resets the highlight; going back keeps the previous selection.
            selectedIndex = 0;

            topLeftPt.X = originalTopLeftPt.X + 500;
            menuAlpha = 0;
            currentState = State.MOVE_ON_SELECTED;

            onHoverChange(labels[selectedIndex].ID);
            onDisplay();
        }

        private void startSelectedAnim()
        {
            Audio.MusicHandler.playSoundEffect("andmenuselect");

            currentState = State.SELECTED_ANIM;

            int srcHeight = (topLeftPt.Y);
            // The background top slides down to the selected row, using a 48 pixel step here
            // against the 45 used for drawing, over 12 frames.
            int destHeight = (topLeftPt.Y + 11) + selectedIndex * 48;

            animationTopY = 0f;
            animationTopYDelta = (destHeight - srcHeight) * 1.0f / bgContractFrames;

            destHeight = 32;

            // The height shrinks from the full menu, 45 per label plus 15, to 32 pixels.
            animationBottomY = (labels.Count * 45) + 15;
            animationBottomYDelta = (destHeight - animationBottomY) * 1.0f / bgContractFrames;

            // These animation fields are static, so every menu shares them; only one menu can play
            // the selection animation at a time.
            selectedLabelWidth = (int)FontHandler.bigText.MeasureString(labels[selectedIndex].label).X;

            animationFrame = 0;
        }

        public virtual void Draw(SpriteBatch sb)
        {
            Rectangle menuRect;

            switch (currentState)
            {
                case State.OFFSCREEN:
                    return;
                case State.INTERACTIVE:
                case State.MOVE_AWAY_BACK:
                case State.MOVE_ON_SELECTED:
                case State.MOVE_ON_BACK:
                    int menuHeight = (labels.Count * 45) + 15;
                    menuRect = new Rectangle(topLeftPt.X, topLeftPt.Y, width, menuHeight);
                    break;
                case State.SELECTED_ANIM:
                case State.MOVE_AWAY_SELECTED:
                    // The top edge is rounded to multiples of 3 pixels, so the background moves in
                    // steps of 3.
                    int convert = (int)Math.Round((animationTopY / 3.0f));
                    menuRect = new Rectangle(topLeftPt.X, topLeftPt.Y + convert * 3, width, (int)animationBottomY);
                    break;
                default:
                    menuRect = new Rectangle();
                    break;
            }

            FieldOfView.FieldOfViewHandler.drawScreenBackground(sb, menuRect, new Color(10, 10, 10) * menuAlpha, new Color(30, 30, 30) * menuAlpha);

            for (int i = 0; i < labels.Count; i += 1)
            {
                if ((currentState != State.SELECTED_ANIM && currentState != State.MOVE_AWAY_SELECTED) || i == selectedIndex)
                {
                    sb.DrawString(FontHandler.bigText, labels[i].label, new Vector2(topLeftPt.X + 70, topLeftPt.Y + 10 + i * 45), new Color(180, 235, 225) * menuAlpha);
                }
            }

            if (currentState == State.SELECTED_ANIM || currentState == State.MOVE_AWAY_SELECTED)
            {
                sb.End();
                sb.Begin(SpriteSortMode.BackToFront, BlendState.Additive);

                float lineGlowLevel;
                // The glow rises over 5 frames, then fades over 30.
                if (animationFrame < 5)
                {
                    lineGlowLevel = animationFrame / 5.0f;
                }
                else
                {
                    lineGlowLevel = Math.Max(1 - (animationFrame - 5) / 30.0f, 0.0f);
                }

                // Drawing twice with additive blending doubles the glow's brightness.
                for (int i = 0; i < 2; i += 1)
                {
                    sb.Draw(WorldSpriteHashtable.GetSprite("bullethellglow"), new Rectangle(topLeftPt.X - 10,topLeftPt.Y - 20 + selectedIndex * 45, selectedLabelWidth + 180, 100),
                        new Color(100, 155, 145) * lineGlowLevel);
                }

                sb.End();
                sb.Begin();
            }
            else
            {
                /*
                 * From experimentation found that 7 pixels allows pixel perfect snap between the arrow moving backward and forward
                 */
                sb.Draw(WorldSpriteHashtable.GetSprite("mainmenu/selectarrow"), new Rectangle((int)(topLeftPt.X + 25 + Math.Sin(animationFrame / 10.0f) * 7), topLeftPt.Y + 17 + selectedIndex * 45, 24, 24),
                    new Color(180, 235, 225) * menuAlpha);
            }
        }

        protected enum State
        {
            OFFSCREEN,
            INTERACTIVE,
            SELECTED_ANIM,
            MOVE_AWAY_SELECTED,
            MOVE_AWAY_BACK,
            MOVE_ON_SELECTED,
            MOVE_ON_BACK
        }

        /*
         * ID equals a key with which the calling class can check what item the user selected in the menu
         * label equals text to display
         */
        protected struct MenuItemData
        {
            public string ID;
            public string label;

            public MenuItemData(string id, string label)
            {
                ID = id;
                this.label = label;
            }
        }
    }
}
