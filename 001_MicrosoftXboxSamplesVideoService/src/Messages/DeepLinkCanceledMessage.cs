namespace Microsoft.Xbox.Samples.Video.Services.Messages
{
    using GalaSoft.MvvmLight.Messaging;

    /// <summary>
    /// Sent when a deep link has been canceled by the user
    /// </summary>
    public class DeepLinkCanceledMessage : MessageBase
    {
    }
}
