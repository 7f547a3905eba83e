using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;

namespace EasyStorage
{
    /// <summary>
    /// A class that gets passed to the GetFilesCompleted
    /// event when SharedSaveDevice.GetFiles finishes
    /// </summary>
    public struct GetFilesCompletedEventArgs
    {
        /// <summary>
        /// Gets any error that occurred (or null)
        /// </summary>
        public Exception Error { get; private set; }

        /// <summary>
        /// If you passed in a UserState object to the GetFiles method,
        /// you get it back here
        /// </summary>
        public object UserState { get; private set; }

        /// <summary>
        /// Gets the files in the specified save area
        /// </summary>
        public string[] Result { get; private set; }

        /// <summary>
        /// Creates a GetFilesCompletedEventArgs object.
        /// </summary>
        /// <param name="error">An Exception that occurred, or null if none occurred.</param>
        /// <param name="result">A string array of the file names.</param>
        /// <param name="userState">A user-defined state object that was passed to 
        /// the GetFiles method.</param>
        public GetFilesCompletedEventArgs(Exception error, string[] result, object userState)
            : this()
        {            
            // Result is the list of file names in the save area; it only means something when
            // Error is null.
            this.Error = error;
            this.Result = result;
            this.UserState = userState;
        }
    }
}
