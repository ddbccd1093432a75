using GalaSoft.MvvmLight.Messaging;

namespace Microsoft.Xbox.Samples.Video.Services.Messages
{
    /// <summary>
    /// Nvigate back message.
    /// </summary>
    public class NavigateBackMessage : MessageBase
    {
    }
}
