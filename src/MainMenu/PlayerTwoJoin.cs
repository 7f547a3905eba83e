/*
 * Runs the second-player join screen as a three-state machine driven by static calls.
 * displayPlayerJoin opens it in WAIT_FOR_TWO, Update polls controllers and moves between waiting,
 * joined and hidden, and Draw shows player icons and button prompts for the current state. Gamer
 * pictures and tags are cached in two static arrays that Init fills lazily on the next draw and
 * Uninit discards, so any change of players or sign-in state just calls Uninit. Backing out or
 * continuing hands control to entries in MainMenuHandler.menus.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using System.IO;

namespace SpaceTennis.MainMenu
{
    public static class PlayerTwoJoin
    {
        private enum State
        {
            NOT_DISPLAYED, WAIT_FOR_TWO, GOT_TWO
        };
        static State currentState = State.NOT_DISPLAYED;

        /// <summary>
        /// True means the cached pictures and tags are stale and Init must rebuild them.
        /// </summary>
        static bool resetGamerInfo = true;
        static bool setEvents = false;
        public static void Uninit()
        {
            resetGamerInfo = true;
            // Textures made by Init are owned here and are disposed before the arrays are dropped.
            if (playerTex != null)
                foreach (Texture2D tex in playerTex)
                    tex?.Dispose();
            playerTex = null;
            playerTag = null;
        }
        public static void displayPlayerJoin()
        {
            Uninit();
            currentState = State.WAIT_FOR_TWO;
        }

        static Texture2D[] playerTex = null;
        static string[] playerTag = null;
        public static void Init(GraphicsDevice graphics)
        {
            // The body runs only after an Uninit, so calling this on every draw costs little.
            if (!resetGamerInfo) return;
            playerTex = new Texture2D[2];
            playerTag = new string[2];
            for (int i = 0; i < playerTex.Length; i++)
            {
                // Slots with no ButtonHandler keep null entries in both arrays.
                ButtonHandler button = ControllerHandler.players[i];
                if (button != null)
                {
                    SignedInGamer signedInGamer = Gamer.SignedInGamers[button.getIndex()];
                    if (signedInGamer != null)
                        try
                        {
                            // Any exception while reading the picture leaves the slot without a
                            // texture; controllers with no signed-in gamer get the tag "Guest".
                            using (Stream s = signedInGamer.GetProfile().GetGamerPicture())
                                playerTex[i] = Texture2D.FromStream(graphics, s);
                        }
                        catch (Exception)
                        {
                            playerTex[i] = null;
                        }
                    else playerTex[i] = null;
                    if (signedInGamer != null)
                    {
                        playerTag[i] = signedInGamer.Gamertag;
                    }
                    else
                    {
                        playerTag[i] = "Guest";
                    }
                }
            }
            resetGamerInfo = false;
        }
        public static void Update()
        {
            // The sign-in and sign-out handlers are attached once, on the first Update, even while
            // the screen is hidden.
            if (!setEvents)
            {
                SignedInGamer.SignedIn += new EventHandler<SignedInEventArgs>(onSignIn);
                SignedInGamer.SignedOut += new EventHandler<SignedOutEventArgs>(onSignOut);
                setEvents = true;
            }


            if (currentState == State.NOT_DISPLAYED) return;
            switch (currentState)
            {
                case State.WAIT_FOR_TWO:
                    {
                        ControllerRing.Update();
                        for (PlayerIndex i = PlayerIndex.One; i <= PlayerIndex.Four; i++)
                        {
                            // The first pad in index order that presses A and is not player one's
                            // becomes player two; the break leaves the for loop, and Uninit makes
                            // the icons reload with the new player.
                            if (ButtonHandler.isControllerPressedA(i, false) &&
                                i != ControllerHandler.players[0].getIndex())
                            {
                                ControllerHandler.players[1] = new ButtonHandler(i);
                                currentState = State.GOT_TWO;
                                Uninit();
                                break;
                            }
                        }
                        break;
                    }
                case State.GOT_TWO:
                    {
                        // Player two pressing B or Back drops out and the screen waits again;
                        // player one pressing Start continues to the next menu.
                        if (ControllerHandler.players[1].getIsBOrBackPressed())
                        {
                            ControllerHandler.players[1] = null;
                            currentState = State.WAIT_FOR_TWO;
                        }
                        else if (ControllerHandler.players[0].getIsStartPressed())
                        {
                            currentState = State.NOT_DISPLAYED;
                            MainMenuHandler.menus[1].moveOnHere();
                        }
                        break;
                    }
            }
            // This is checked after the switch in every visible state, so player one backing out
            // closes the screen even after player two has joined.
            if (ControllerHandler.players[0].getIsBOrBackPressed())
            {
                Uninit();
                currentState = State.NOT_DISPLAYED;
                MainMenuHandler.menus[0].goBackHere();
            }
        }

        /// <summary>
        /// Any sign-in change invalidates the cached tags and pictures.
        /// </summary>
        static void onSignIn(object sender, SignedInEventArgs e)
        {
            Uninit();
        }
        static void onSignOut(object sender, SignedOutEventArgs e)
        {
            Uninit();
        }

        public static void DrawIconForPlayer(SpriteBatch sb, int player, Point drawPoint, float alpha)
        {
            // Reloads the cached profile data if it was invalidated.
            Init(sb.GraphicsDevice);

            ButtonHandler button = ControllerHandler.players[player];
            // The ring sits below the picture and tag and lights the quadrant of this player's
            // controller.
            ControllerRing.Draw(sb, new Point(drawPoint.X - 10, drawPoint.Y + 110), button.getIndex(), alpha);
            // The tag is centred on x + 30, the middle of the 60-pixel picture.
            sb.DrawString(FontHandler.smallText, playerTag[player], new Vector2(drawPoint.X + 30 - FontHandler.smallText.MeasureString(playerTag[player]).X / 2, drawPoint.Y + 70), MainMenuHandler.textColour * alpha);
            if (playerTex[player] != null)
                sb.Draw(playerTex[player], new Rectangle(drawPoint.X, drawPoint.Y, 60, 60), Color.White * alpha);


        }
        /// <summary>
        /// Player one's icon appears in both visible states; player two's appears only after
        /// joining.
        /// </summary>
        public static void Draw(SpriteBatch sb)
        {
            if (currentState == State.NOT_DISPLAYED) return;
            DrawIconForPlayer(sb, 0, new Point(350, 250), 1.0f);

            switch (currentState)
            {
                case State.WAIT_FOR_TWO:
                    {
                        sb.DrawString(FontHandler.smallText, "Waiting for response", new Vector2(740, 250), MainMenuHandler.textColour);
                        sb.DrawString(FontHandler.smallText, "from Player 2...", new Vector2(770, 290), MainMenuHandler.textColour);
                        ControllerRing.Draw(sb, new Point(840, 360), -1, 1f);
                        sb.Draw(WorldSpriteHashtable.GetSprite("button-a"), new Rectangle(820, 460, 40, 40), Color.White);
                        sb.DrawString(FontHandler.smallText, "Join", new Vector2(870, 465), MainMenuHandler.textColour);
                        sb.Draw(WorldSpriteHashtable.GetSprite("button-b"), new Rectangle(320, 460, 40, 40), Color.White);
                        sb.DrawString(FontHandler.smallText, "Back", new Vector2(370, 465), MainMenuHandler.textColour);

                        break;
                    }
                case State.GOT_TWO:
                    {
                        DrawIconForPlayer(sb, 1, new Point(850, 250), 1.0f);
                        sb.Draw(WorldSpriteHashtable.GetSprite("button-b"), new Rectangle(820, 460, 40, 40), Color.White);
                        sb.DrawString(FontHandler.smallText, "Drop Out", new Vector2(870, 465), MainMenuHandler.textColour);
                        sb.Draw(WorldSpriteHashtable.GetSprite("button-start"), new Rectangle(305, 460, 50, 32), Color.White);
                        sb.DrawString(FontHandler.smallText, "Continue", new Vector2(370, 465), MainMenuHandler.textColour);
                        sb.Draw(WorldSpriteHashtable.GetSprite("button-b"), new Rectangle(320, 510, 40, 40), Color.White);
                        sb.DrawString(FontHandler.smallText, "Back", new Vector2(370, 515), MainMenuHandler.textColour);
                        break;
                    }


            }
        }
    }
}
