/*
 * Keeps each signed-in gamer's presence current by remembering the last presence action, browsing
 * or playback of a given media item, and replaying it. StartService must run first for sign-in
 * messages to arrive; each later sign-in repeats the last action, or falls back to browsing if
 * none was set.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;
using Microsoft.Xbox.Samples.Video.Models;
using Microsoft.Xbox.Samples.Video.Services.Messages;

namespace Microsoft.Xbox.Samples.Video.Services.Presence
{
    public class PresenceService : IPresenceService
    {
        /// <summary>
        /// Name of the presence property that is used for a text string describing a user's status
        /// </summary>
        public static readonly string PresenceStatus = "PRESENCESTATUS";

        public static readonly string PresenceModeString = "UsageMode";

        /// <summary>
        /// Null until a broadcast has run; each broadcast call replaces it, so a later sign-in
        /// repeats only the most recent one.
        /// </summary>
        private IBroadcastPresenceAction lastPresenceAction;

        public void StartService()
        {
            // The true argument also delivers messages of types derived from
            // XboxLiveUserSignedInMessage.
            this.MessengerInstance.Register<XboxLiveUserSignedInMessage>(this, true, this.OnXboxLiveUserSignedInMessage);
        }

        public void StopService()
        {
            this.MessengerInstance.Unregister<XboxLiveUserSignedInMessage>(this, this.OnXboxLiveUserSignedInMessage);
        }

        public void BroadcastBrowsingPresence()
        {
            lastPresenceAction = new BroadcastBrowingPresenceAction();
            lastPresenceAction.Broadcast();
        }

        public void BroadcastVideoPresence(MediaContentModel mediaContentModel)
        {
            lastPresenceAction = new BroadcastPlaybackPresenceAction(mediaContentModel);
            lastPresenceAction.Broadcast();
        }

        public IMessenger MessengerInstance
        {
            get
            {
                return Messenger.Default;
            }
        }

        /// <summary>
        /// Replaying covers the newcomer because each broadcast walks all signed-in gamers.
        /// </summary>
        private void OnXboxLiveUserSignedInMessage(XboxLiveUserSignedInMessage msg)
        {
            if (lastPresenceAction != null)
            {
                //we need to update presence once a new gamer signed in
                lastPresenceAction.Broadcast();
            }
            else
            {
                BroadcastBrowsingPresence();
            }
        }
    }
}
