/*
 * Event arguments with a settable Handled flag, false by default, that a handler can set to true.
 */
using System;

namespace Microsoft.Xbox.Samples.Video.Controls.MasterPage
{
    public class HandleableEventArgs : EventArgs
    {
        public HandleableEventArgs()
        {
        }

        #region Properties (1)

        public bool Handled { get; set; }
        #endregion Properties
    }
}
