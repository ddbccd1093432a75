using GalaSoft.MvvmLight.Messaging;

namespace Microsoft.Xbox.Samples.Video.Services.Messages
{
    /// <summary>
    /// A message sent when the application is closing
    /// </summary>
    public class ApplicationShutdownMessage : MessageBase
    {
    }
}
