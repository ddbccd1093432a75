/*
 * Messenger message with no data; GlobalVuiAppService sets up its voice commands each time it
 * arrives.
 */
namespace Microsoft.Xbox.Samples.Video.Services.Messages
{
    using GalaSoft.MvvmLight.Messaging;

    public class XboxApplicationFrameLoadedMessage : MessageBase
    {       
    }
}
