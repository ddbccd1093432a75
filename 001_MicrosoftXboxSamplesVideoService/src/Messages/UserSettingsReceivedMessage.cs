using GalaSoft.MvvmLight.Messaging;

namespace Microsoft.Xbox.Samples.Video.Services.Messages
{
    /// <summary>
    /// User settings received message.
    /// </summary>
    public class UserSettingsReceivedMessage : MessageBase
    {
        /// <summary>
        /// Gets or sets the access token provided to deliver content from Media Services.
        /// </summary>
        public string AccessToken { get; set; }

        /// <summary>
        /// Gets or sets the location where the user is located.
        /// </summary>
        public string LocatorCode { get; set; }

        /// <summary>
        /// Remaining settings arrive as raw strings and a flag from the same settings response.
        /// </summary>
        public string BootStrapUrl { get; set; }

        public bool IsNewEULA { get; set; }

        public string EPGRegion { get; set; }

        public string FipsCode { get; set; }

        public string EASTimeSlot { get; set; }
    }
}
