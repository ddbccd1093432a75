/*
 * Messenger message carrying an application token, a numeric live id, a gamertag and the IsNewEula
 * flag.
 */
namespace Microsoft.Xbox.Samples.Video.Services.Messages
{
    using GalaSoft.MvvmLight.Messaging;

    public class UserAuthenticatedMessage : MessageBase
    {
        public string AppToken { get; set; }

        public long XboxLiveId { get; set; }

        public bool IsNewEula { get; set; }

        public string GamerTag { get; set; }
    }
}
