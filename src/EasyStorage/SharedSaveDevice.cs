using System;
using Microsoft.Xna.Framework.Storage;

namespace EasyStorage
{
    /// <summary>
    /// Provides storage services using the default shared storage location on the device.
    /// </summary>
    public sealed class SharedSaveDevice : SaveDevice
    {
        #region Protected Methods

        /// <summary>
        /// Gets the shared storage device by passing null to StorageDevice.BeginShowSelector(AsyncCallback, object).
        /// </summary>
        /// <param name="callback">
        /// Gets the storage device synchronously if the player has
        /// selected a single device when they signed in, or if the player has
        /// previously made a storage device selection for the game. The callback
        /// is then called on the calling thread.<para/>
        /// Otherwise, if the device selector should be shown,
        /// the device selector is asynchronously displayed and the callback is
        /// asynchronously called after the player has selected a device or
        /// canceled the device selector.
        /// </param>
        protected override void GetStorageDevice(AsyncCallback callback)
        {
            // Hand off to the storage device class.
            StorageDevice.BeginShowSelector(callback, null);
        }

        #endregion
    }
}
