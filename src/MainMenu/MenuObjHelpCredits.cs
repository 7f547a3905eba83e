using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace SpaceTennis.MainMenu
{
    /// <summary>
    /// Submenu for rules, credits and awardments screens.
    /// </summary>
    public class MenuObjHelpCredits : MenuObject
    {
        public MenuObjHelpCredits()
            : base(new Point(365,230), 550)
        {
            addLabel("rules", "GAME RULES");
            addLabel("credits", "CREDITS");
            addLabel("awardments", "AWARDMENTS");
        }

        //If a menu item has been selected.
        protected override void onSelection(string selectedId)
        {
            switch (selectedId)
            {
                case "rules":
                    MainMenuHandler.goToHelp(false);
                    break;
                case "credits":
                    MainMenuHandler.goToCredits();
                    break;
                case "awardments":
                    MainMenuHandler.goToAwardments();
                    break;
            }
        }

        //default implementation goes back to the MenuObjHome when it is done.
        protected override bool onGoBack()
        {
            // Back always returns to the main menu, menus[0].
            MainMenuHandler.menus[0].goBackHere();
            return true;
        }

        //called when the Menu becomes the active Menu.
        protected override void onDisplay()
        {
        }

        //called when the hover changes.
        protected override void onHoverChange(string selectedId)
        {
        }
    }
}
