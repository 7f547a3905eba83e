using System;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Storage;

namespace EasyStorage
{
    /// <summary>
    /// Base of the save devices: picks a storage device through GetStorageDevice and reads and writes
    /// files in its containers.
    /// </summary>
    public abstract class SaveDevice
    {
        private StorageDevice storageDevice;
        private SaveDevicePromptState promptState = SaveDevicePromptState.None;

        /// <summary>
        /// Raised once a device is chosen.
        /// </summary>
        public event EventHandler DeviceSelected;

        /// <summary>
        /// Raised when no device came back from the selector.
        /// </summary>
        public event EventHandler<SaveDeviceEventArgs> DeviceSelectorCanceled;

        /// <summary>
        /// True when a connected device is chosen, so files can be read and written.
        /// </summary>
        public bool IsReady
        {
            get { return storageDevice != null && storageDevice.IsConnected; }
        }

        /// <summary>
        /// Gets the storage device, calling the callback once it is known.
        /// </summary>
        protected abstract void GetStorageDevice(AsyncCallback callback);

        /// <summary>
        /// Asks for a device on the next Update.
        /// </summary>
        public void PromptForDevice()
        {
            promptState = SaveDevicePromptState.ShowSelector;
        }

        /// <summary>
        /// Call each frame; shows the selector once the Guide is free.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            if (promptState == SaveDevicePromptState.ShowSelector && !Guide.IsVisible)
            {
                promptState = SaveDevicePromptState.None;
                GetStorageDevice(StorageDeviceSelected);
            }
        }

        private void StorageDeviceSelected(IAsyncResult result)
        {
            storageDevice = StorageDevice.EndShowSelector(result);
            if (IsReady)
            {
                if (DeviceSelected != null)
                    DeviceSelected(this, EventArgs.Empty);
            }
            else if (DeviceSelectorCanceled != null)
                DeviceSelectorCanceled(this, new SaveDeviceEventArgs());
        }

        private StorageContainer OpenContainer(string containerName)
        {
            if (!IsReady)
                throw new InvalidOperationException("No storage device is selected.");
            return storageDevice.EndOpenContainer(storageDevice.BeginOpenContainer(containerName, null, null));
        }

        public bool FileExists(string containerName, string fileName)
        {
            using (StorageContainer container = OpenContainer(containerName))
                return container.FileExists(fileName);
        }

        /// <summary>
        /// Runs loadAction on the file's stream before returning.
        /// </summary>
        public void Load(string containerName, string fileName, FileAction loadAction)
        {
            using (StorageContainer container = OpenContainer(containerName))
            using (Stream stream = container.OpenFile(fileName, FileMode.Open))
                loadAction(stream);
        }

        /// <summary>
        /// Runs saveAction on a new stream for the file before returning; safe off the main thread.
        /// </summary>
        public void Save(string containerName, string fileName, FileAction saveAction)
        {
            using (StorageContainer container = OpenContainer(containerName))
            using (Stream stream = container.CreateFile(fileName))
                saveAction(stream);
        }
    }
}
