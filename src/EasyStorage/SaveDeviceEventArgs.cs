using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;

namespace EasyStorage
{
    /// <summary>
    /// Gets passed to the DeviceSelected or
    /// SelectionCanceled event
    /// </summary>
    public  sealed class SaveDeviceEventArgs : EventArgs
    {
        /// <summary>
        /// Sets or returns the response from the user
        /// on what they want to do when the XNA save device
        /// asks them if they want to re-connect to a lost
        /// device.
        /// If this is set to Continue, the program will continue
        /// the operation you canceled.
        /// If this is set to Return, the program will stop trying to
        /// access the device.
        /// </summary>
        public SaveDeviceEventResponse Response { get; set; }

        /// <summary>
        /// Returns the player that was prompted to
        /// try to search for a device again, if they refused
        /// to search the second time.
        /// </summary>
        public PlayerIndex? PlayerToPrompt { get; set; }
    }
}
