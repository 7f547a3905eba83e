/*
 * Carries one flag, settable only inside its own assembly, that says whether to show a device
 * selector.
 */
using System;

namespace EasyStorage
{
    public sealed class SaveDevicePromptEventArgs : System.EventArgs
    {
        public bool ShowDeviceSelector
        {
            get;
            internal set;
        }
    }
}
