using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using SpaceTennis.FieldOfView;

namespace SpaceTennis.MainMenu
{
    /// <summary>
    /// Menu reached from single-player options: start the overworld or show the controller diagram.
    /// </summary>
    public class MenuObjStartOrHelp : MenuObject
    {
        public MenuObjStartOrHelp()
            : base(new Point(365,230), 550)
        {
            addLabel("start", "START");
            addLabel("how", "HOW TO PLAY");
        }

        //If a menu item has been selected.
        protected override void onSelection(string selectedId)
        {
            switch (selectedId)
            {
                case "start":
                    MainMenuHandler.goToOverworld();
                    break;
                case "how":
                    ControllerDiagram.setDisplayOn();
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
