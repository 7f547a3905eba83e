using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;

namespace EasyStorage
{
    /// <summary>
    /// A class that gets passed to the FileExistsCompleted
    /// event when SharedSaveDevice.FileExists finishes
    /// </summary>
    public struct FileExistsCompletedEventArgs
    {
        /// <summary>
        /// Gets any error that occurred (or null)
        /// </summary>
        public Exception Error { get; private set; }

        /// <summary>
        /// If you passed in a UserState object to the FileExists method,
        /// you get it back here
        /// </summary>
        public object UserState { get; private set; }

        /// <summary>
        /// Returns if the file exists
        /// </summary>
        public bool Result { get; private set; }

        /// <summary>
        /// Creates a FileExistsCompletedEventArgs object.
        /// </summary>
        /// <param name="error">An Exception that occurred, or null if none occurred.</param>
        /// <param name="result">The value returned by FileExists.</param>
        /// <param name="userState">A user-defined state object that was passed to 
        /// the FileExists method.</param>
        public FileExistsCompletedEventArgs(Exception error, bool result, object userState)
            : this()
        {
            // Result only means something when Error is null.
            this.Error = error;
            this.Result = result;
            this.UserState = userState;
        }
    }
}
