/*
 * Sets every signed-in gamer's presence to a browsing status: the constructor fills the injected
 * gamer provider through IoC.Buildup, and Broadcast then writes the shared mode and a localized
 * status text onto each gamer.
 */
using Microsoft.Xbox.Samples.Video.Common.InversionOfControl;
using Microsoft.Xbox.Samples.Video.Common.Resources;
using Microsoft.Xbox.Samples.Video.Services.SignedInGamers;
using Ninject;

namespace Microsoft.Xbox.Samples.Video.Services.Presence
{
    public class BroadcastBrowingPresenceAction : IBroadcastPresenceAction
    {
        public BroadcastBrowingPresenceAction()
        {
            // Injection happens here because instances are created with new rather than by the
            // container, so SignedInGamersProvider is set before Broadcast runs.
            IoC.Buildup(this);
        }

        public static readonly string PresenceBrowseCatalogueStatusKey = "PresenceBrowseCatalogueStatus";

        [Inject]
        public ISignedInGamersProvider SignedInGamersProvider { get; set; }

        /// <summary>
        /// Broadcasts the owner's current activity to any people viewing his/her profile.
        /// </summary>
        public void Broadcast()
        {
            foreach (var signedIngamer in SignedInGamersProvider.SignedInGamers)
            {
                //// broadcast presence
                signedIngamer.PresenceMode = PresenceService.PresenceModeString;
                signedIngamer.SetPresenceProperty(
                    PresenceService.PresenceStatus,
                    Localization.GetByLocalizationKey(PresenceBrowseCatalogueStatusKey));
            }
        }
    }
}
