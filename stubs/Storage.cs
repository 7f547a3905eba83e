// Stand-in for XNA 4.0's Microsoft.Xna.Framework.Storage, which MonoGame lacks: one always-connected device whose
// containers are folders under $SPACETENNIS_SAVE_DIR, else $XDG_DATA_HOME/SpaceTennis or ~/.local/share/SpaceTennis.
using System;
using System.IO;
using System.Threading.Tasks;

namespace Microsoft.Xna.Framework.Storage
{
    public sealed class StorageDevice
    {
        StorageDevice() { }

        /// <summary>
        /// This is always true in this stub, whereas in XNA a device can be removed and this
        /// becomes false.
        /// </summary>
        public bool IsConnected
        {
            get { return true; }
        }

        static IAsyncResult Done<T>(T value, AsyncCallback callback, object state)
        {
            TaskCompletionSource<T> result = new TaskCompletionSource<T>(state);
            result.SetResult(value);
            callback?.Invoke(result.Task);
            return result.Task;
        }

        /// <summary>
        /// This completes at once, with no selector shown as in XNA, and calls the callback before
        /// returning.
        /// </summary>
        public static IAsyncResult BeginShowSelector(AsyncCallback callback, object state)
        {
            return Done(new StorageDevice(), callback, state);
        }

        public static StorageDevice EndShowSelector(IAsyncResult result)
        {
            return ((Task<StorageDevice>)result).Result;
        }

        public IAsyncResult BeginOpenContainer(string displayName, AsyncCallback callback, object state)
        {
            string root = Environment.GetEnvironmentVariable("SPACETENNIS_SAVE_DIR");
            if (string.IsNullOrEmpty(root))
                root = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "SpaceTennis");
            return Done(new StorageContainer(Path.Combine(root, displayName)), callback, state);
        }

        public StorageContainer EndOpenContainer(IAsyncResult result)
        {
            return ((Task<StorageContainer>)result).Result;
        }
    }

    public sealed class StorageContainer : IDisposable
    {
        readonly string folder;

        internal StorageContainer(string folder)
        {
            this.folder = folder;
            Directory.CreateDirectory(folder);
        }

        public bool FileExists(string file)
        {
            return File.Exists(Path.Combine(folder, file));
        }

        public Stream OpenFile(string file, FileMode mode)
        {
            return File.Open(Path.Combine(folder, file), mode);
        }

        public Stream CreateFile(string file)
        {
            return File.Create(Path.Combine(folder, file));
        }

        public void Dispose() { }
    }
}
