namespace Microsoft.Xbox.Samples.Video.Services.Messages
{
    using System;
    using GalaSoft.MvvmLight.Messaging;

    /// <summary>
    /// The message that is raised when the EAS has been initialized by Xbox one.
    /// </summary>
    public class EasInitializedMessage : MessageBase
    {
        /// <summary>
        /// Filled in by the sender of the message; nothing here checks the value.
        /// </summary>
        public TimeSpan PollInterval { get; set; }

        public TimeSpan TimeBeforePollingStart { get; set; }
    }
}
