using System;

namespace Microsoft.Xbox.Samples.Video.Services
{
    /// <summary>
    /// Event arguments for User Settings available event.
    /// </summary>
    public class UserSettingsAvailableEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets the Gamer.
        /// </summary>
        public SignedInGamers.ISignedInGamer Gamer { get; set; }
    }
}
