using GalaSoft.MvvmLight.Messaging;

namespace Microsoft.Xbox.Samples.Video.Common.Exceptions
{
    /// <summary>
    /// A message that can be thrown when the app encounters
    /// </summary>
    public class NavigateToErrorMessage : MessageBase
    {
        /// <summary>
        /// Normal CTOR
        /// </summary>
        /// <param name="data">The error data</param>
        public NavigateToErrorMessage(ErrorData data)
        {
            // The message is sent through the MVVM Light messenger, and whoever handles it shows
            // the error page from this data.
            Data = data;
        }

        /// <summary>
        /// The error data
        /// </summary>
        public ErrorData Data { get; set; }
    }
}
