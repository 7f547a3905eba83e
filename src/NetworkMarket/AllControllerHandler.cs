/*
 * Tracks all four gamepads at once so menus can take input from any controller. Update keeps this
 * frame's and last frame's states, and pressedLeft and pressedRight report a fresh press on any
 * pad.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;

namespace SpaceTennis.NetworkMarket
{
    public static class AllControllerHandler
    {
        static GamePadState[] currentStates = null;
        static GamePadState[] previousStates = null;
        public static void Update()
        {
            // The first call seeds the previous states with a live reading, so buttons already
            // held do not count as new presses; the query methods need at least one Update before
            // use.
            if (currentStates == null)
            {
                currentStates = new GamePadState[4];
                previousStates = new GamePadState[4];
                for (int i = 0; i < 4; i++)
                {
                    previousStates[i] = GamePad.GetState(getIndexForInt(i));
                }
            } else
            {
                for(int i = 0; i < 4; i++)
                {
                    // Last frame's readings move back before new ones are read, so Update must run
                    // exactly once per frame for edges to be detected.
                    previousStates[i] = currentStates[i];
                }
            }
            for (int i = 0; i < 4; i++)
            {
                currentStates[i] = GamePad.GetState(getIndexForInt(i));
            }
        }
        static PlayerIndex getIndexForInt(int i)
        {
            switch (i)
            {
                case 0: return PlayerIndex.One;
                case 1: return PlayerIndex.Two;
                case 2: return PlayerIndex.Three;
                default: return PlayerIndex.Four;
            }
        }

        public static bool pressedLeft()
        {
            for (int i = 0; i < 4; i++)
            {
                // A press counts only on the frame the thumbstick direction or D-pad button goes
                // down, and the first pad found returns true.
                if (currentStates[i].IsButtonDown(Buttons.LeftThumbstickLeft) && !previousStates[i].IsButtonDown(Buttons.LeftThumbstickLeft)) return true;
                if (currentStates[i].IsButtonDown(Buttons.DPadLeft) && !previousStates[i].IsButtonDown(Buttons.DPadLeft)) return true;
            }
            return false;
        }
        public static bool pressedRight()
        {
            for (int i = 0; i < 4; i++)
            {
                if (currentStates[i].IsButtonDown(Buttons.LeftThumbstickRight) && !previousStates[i].IsButtonDown(Buttons.LeftThumbstickRight)) return true;
                if (currentStates[i].IsButtonDown(Buttons.DPadRight) && !previousStates[i].IsButtonDown(Buttons.DPadRight)) return true;
            }
            return false;
        }
    }
}
