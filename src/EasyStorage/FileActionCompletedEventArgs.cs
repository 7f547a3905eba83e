using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;

namespace EasyStorage
{
    /// <summary>
    /// Class that gets passed to the FileActionCompleted
    /// event when a file action completes (Load, Save, Erase)
    /// </summary>
    public struct FileActionCompletedEventArgs
    {
        /// <summary>
        /// Gets the error (null if there was no error)
        /// </summary>
        public Exception Error { get; private set; }

        /// <summary>
        /// If you passed in a UserState object to the Load, Save, 
        /// or Erase method, you get it back out here
        /// </summary>
        public object UserState { get; private set; }

        /// <summary>
        /// Creates a FileActionCompletedEventArgs object.
        /// </summary>
        /// <param name="error">An Exception that occurred, or null if none occurred.</param>
        /// <param name="userState">A user-defined state object that was passed to the 
        /// Load, Save, or Erase method.</param>
        public FileActionCompletedEventArgs(Exception error, object userState)
            : this()
        {
            // Error is null when the action succeeded.
            this.Error = error;
            this.UserState = userState;
        }
    }
}
