using GalaSoft.MvvmLight.Messaging;

namespace Microsoft.Xbox.Samples.Video.Services.Messages
{
    /// <summary>
    /// Navigating message
    /// </summary>
    public class NavigatingMessage : MessageBase
    {
    }
}
