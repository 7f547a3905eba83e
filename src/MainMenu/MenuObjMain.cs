/*
 * Top-level main menu whose items lead to play modes, help, purchase or exit, with a fading
 * two-line description panel below the list. Hover changes fill in the description text,
 * selections and going back start a fade-out, onDisplay starts a fade-in, and Update steps the
 * alpha each tick. While a purchase runs, Update drives TrialPurchaser until it reports done, and
 * once the game leaves trial mode the buy item is swapped for a challenge item.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using SpaceTennis.FieldOfView;
using SpaceTennis.Misc;
using SpaceTennis.Audio;

namespace SpaceTennis.MainMenu
{
    public class MenuObjMain : MenuObject
    {
        /// <summary>
        /// Panel opacity from 0 to 1, moved by descriptionAlphaDelta each Update; at 0.06 a full
        /// fade takes about 17 updates.
        /// </summary>
        private float descriptionAlpha;
        private float descriptionAlphaDelta;

        private string descLine1;
        private string descLine2;

        private bool inTrialPurchase;
        /// <summary>
        /// Starts true so the buy-to-challenge label swap in Update runs only once.
        /// </summary>
        private bool inTrial = true;

        public MenuObjMain()
            : base(new Point(365,230), 550)
        {
            addLabel("1play", "1 PLAYER");
            addLabel("1playmaster", "1 PLAYER MASTERMIND");
            addLabel("2play", "2 PLAYERS");
            addLabel("buynow", "BUY NOW");
            addLabel("helpcr", "HELP & AWARDMENTS");
            addLabel("exit", "EXIT");
        }

        //If a menu item has been selected.
        protected override void onSelection(string selectedId)
        {
            // The fade-out starts before the switch, so it happens even when a trial-blocked
            // choice returns early.
            descriptionAlphaDelta = -0.06f;

            switch (selectedId)
            {
                case "1play":
                    MainMenuHandler.menus[1].moveOnHere();
                    break;
                case "1playmaster":
                    if (MainMenuTrialMsg.isTrialBlocked())
                    {
                        return;
                    }
                    MainMenuHandler.menus[1].moveOnHere();
                    break;
                case "2play":
                    if (MainMenuTrialMsg.isTrialBlocked())
                    {
                        return;
                    }
                    PlayerTwoJoin.displayPlayerJoin();
                    break;
                case "helpcr":
                    MainMenuHandler.menus[2].moveOnHere();
                    break;
                case "buynow":
                    TrialPurchaser.Reset();
                    inTrialPurchase = true;
                    break;
                // Reachable only after Update has replaced the "buynow" label with this id.
                case "challenge":
                    MainMenuHandler.goToChallenge();
                    break;
                case "exit":
                    MainMenuHandler.goToAd();
                    break;
            }
        }

        //if the top level of main menu goes back, offer the exit option
        protected override bool onGoBack()
        {
            MusicHandler.playSoundEffect("andmenuback");
            descriptionAlphaDelta = -0.06f;
            MainMenuHandler.backToStart();
            return true;
        }

        //called when the Menu becomes the active Menu.
        protected override void onDisplay()
        {
            descriptionAlphaDelta = 0.06f;
        }

        //called when the hover changes.
        protected override void onHoverChange(string selectedId)
        {
            switch (selectedId)
            {
                case "1play":
                    descLine1 = "Steer the left ship and take your CPU-controlled";
                    descLine2 = "buddy on a great adventure!";
                    break;
                case "1playmaster":
                    descLine1 = "Steer BOTH ships! Very hard.";
                    descLine2 = "For highly advanced players only.";
                    break;
                case "2play":
                    descLine1 = "Bring a friend! Co-operate!";
                    // Draw skips a null second line, which gives a one-line description.
                    descLine2 = null;
                    break;
                case "helpcr":
                    descLine1 = "Learn the game rules. This game is unique, so";
                    descLine2 = "it is important you read this.";
                    break;
                case "buynow":
                    descLine1 = "Get the full game for just 80 MSP!";
                    descLine2 = null;
                    break;
                case "challenge":
                    descLine1 = "Send your high scores to your friends! Tell";
                    descLine2 = "them about Galratec!";
                    break;
                case "exit":
                    descLine1 = "Saving the world can wait. When's lunch?";
                    descLine2 = null;
                    break;
            }
        }


        //each update tick.
        public override void Update()
        {
            base.Update();

            if (inTrialPurchase)
            {
                TrialPurchaser.Update();

                if (TrialPurchaser.isDone())
                {
                    inTrialPurchase = false;
                    // Returns focus to this menu once the purchase flow reports it is done.
                    goBackHere();
                }
            }

            descriptionAlpha += descriptionAlphaDelta;
            // The clamp holds the alpha at 0 or 1 while the delta keeps pushing past it.
            descriptionAlpha = MathHelper.Clamp(descriptionAlpha, 0f, 1f);

            // GameFlowHandler.inTrial is polled every tick, so the swap happens on the first
            // update after it returns false.
            if (inTrial && !GameFlowHandler.inTrial())
            {
                changeLabel("buynow", "challenge", "CHALLENGE FRIENDS");
                inTrial = false;
            }
        }

        //draw
        public override void Draw(SpriteBatch sb)
        {
            base.Draw(sb);
            // Nothing is drawn until a fade-in raises the alpha, and both description lines stay
            // null until a hover change sets them.
            if (descriptionAlpha > 0f)
            {
                // The colours are multiplied by the alpha, so the panel and text fade together.
                FieldOfViewHandler.drawScreenBackground(sb, new Rectangle(270, 570, 750, 80), new Color(10, 10, 10) * descriptionAlpha, new Color(30,30,30) * descriptionAlpha);
                if (descLine1 != null)
                {
                    // Subtracting half the measured width centres each line on x = 645, the middle
                    // of the 270–1020 panel; for example, a 400-pixel line starts at 445.
                    sb.DrawString(FontHandler.smallText, descLine1, new Vector2(645f - FontHandler.smallText.MeasureString(descLine1).X / 2f, 570f), new Color(180, 235, 225) * descriptionAlpha);
                }
                if (descLine2 != null)
                {
                    sb.DrawString(FontHandler.smallText, descLine2, new Vector2(645f - FontHandler.smallText.MeasureString(descLine2).X / 2f, 605f), new Color(180, 235, 225) * descriptionAlpha);
                }
            }
        }
    }
}
