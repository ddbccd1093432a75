namespace Microsoft.Xbox.Samples.Video.Services.Messages
{
    using System.Collections.Generic;
    using GalaSoft.MvvmLight.Messaging;

    /// <summary>
    /// Sent when a application has started
    /// </summary>
    public class ApplicationStartupMessage : MessageBase
    {
        /// <summary>
        /// Gets or sets initialization parameters
        /// </summary>
        public IDictionary<string, string> InitializationParameters { get; set; }

        /// <summary>
        /// Gets or sets the current user engaged to the app.
        /// </summary>
        public int EngagedUserIndex { get; set; }
    }
}
