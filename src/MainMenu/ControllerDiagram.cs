/*
 * Shows a controller layout as a static overlay. setDisplayOn starts it at frame 0, and Update
 * counts frames up to fadeFrames while ignoring input. After that, A leaves for the help pages
 * with a sound, and B or Back returns to the start/help menu. Both exits clear isShowing, which
 * stops Update and Draw, and Draw scales every colour by the fade progress.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SpaceTennis.FieldOfView;

namespace SpaceTennis.MainMenu
{
    /// <summary>
    /// Controller layout shown from "HOW TO PLAY". A goes on to the help pages, B returns to the
    /// start/help menu. Update and Draw do nothing until setDisplayOn.
    /// </summary>
    public static class ControllerDiagram
    {
        /// <summary>
        /// Fades in over this many frames while the menu slides away; input waits for it.
        /// </summary>
        private const int fadeFrames = 20;
        static bool isShowing = false;
        /// <summary>
        /// Frames since setDisplayOn, held at fadeFrames once the fade is done.
        /// </summary>
        static int frame;

        public static void setDisplayOn()
        {
            isShowing = true;
            frame = 0;
        }

        public static void Update()
        {
            if (!isShowing)
                return;
            if (frame < fadeFrames)
            {
                frame++;
                return;
            }
            // A is tested first, so if A and B register on the same frame the help pages win.
            if (ControllerHandler.players[0].getIsAPressed())
            {
                isShowing = false;
                Audio.MusicHandler.playSoundEffect("andmenuselect");
                MainMenuHandler.goToHelp(true);
            }
            else if (ControllerHandler.players[0].getIsBOrBackPressed())
            {
                isShowing = false;
                MainMenuHandler.menus[MainMenuHandler.MENUStartHelp].goBackHere();
            }
        }

        public static void Draw(SpriteBatch sb)
        {
            if (!isShowing)
                return;
            // At frame 10 alpha is 0.5; from frame 20 it stays 1.
            float alpha = (float)frame / fadeFrames;
            Color textColour = MainMenuHandler.textColour * alpha;

            // The panel spans x 140 to 1140 and y 215 to 675; labels sit in a left column at x 170
            // and a right one at x 850.
            FieldOfViewHandler.drawScreenBackground(sb, new Rectangle(140, 215, 1000, 460),
                new Color(10, 10, 10) * alpha, new Color(30, 30, 30) * alpha);
            sb.Draw(WorldSpriteHashtable.GetSprite("mainmenu/con_top_persp1"), new Rectangle(440, 250, 400, 280), Color.White * alpha);

            sb.DrawString(FontHandler.smallText, "LT / RT - Shield", new Vector2(170, 270), textColour);
            sb.DrawString(FontHandler.smallText, "Left Stick - Steer", new Vector2(170, 340), textColour);
            sb.DrawString(FontHandler.smallText, "START - Pause", new Vector2(170, 410), textColour);
            sb.DrawString(FontHandler.smallText, "A - Launch Galratec", new Vector2(850, 270), textColour);
            sb.DrawString(FontHandler.smallText, "Right Stick - Steer", new Vector2(850, 340), textColour);
            // Continues the line above, 30 pixels lower.
            sb.DrawString(FontHandler.smallText, "right ship (Mastermind)", new Vector2(850, 370), textColour);

            sb.Draw(WorldSpriteHashtable.GetSprite("button-b"), new Rectangle(170, 610, 40, 40), Color.White * alpha);
            sb.DrawString(FontHandler.smallText, "Back", new Vector2(220, 615), textColour);
            sb.Draw(WorldSpriteHashtable.GetSprite("button-a"), new Rectangle(930, 610, 40, 40), Color.White * alpha);
            sb.DrawString(FontHandler.smallText, "How to Play", new Vector2(980, 615), textColour);
        }
    }
}
