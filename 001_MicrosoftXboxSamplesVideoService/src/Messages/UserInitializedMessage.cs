/*
 * Messenger message with no data; subscribers react to its type alone.
 */
namespace Microsoft.Xbox.Samples.Video.Services.Messages
{
    using GalaSoft.MvvmLight.Messaging;

    public class UserInitializedMessage : MessageBase
    {       
    }
}
