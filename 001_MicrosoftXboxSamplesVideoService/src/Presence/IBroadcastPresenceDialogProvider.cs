/*
 * Shows presence dialogs: a rich presence sharing notice for a list of gamers, and a video sharing
 * confirmation for one gamer that hands back the user state along with the result.
 */
using Microsoft.Xbox.Samples.Video.Services.SignedInGamers;
using System;
using System.Collections.Generic;

namespace Microsoft.Xbox.Samples.Video.Services.Presence
{
    public interface IBroadcastPresenceDialogProvider
    {
        void NotifyRichPresenceSharing(string title, string message, List<ISignedInGamer> gamers, Action<bool> callback);

        void ConfirmVideoSharing(ISignedInGamer gamer, VideoSharingConfirmUserState userState, Action<bool, VideoSharingConfirmUserState> callback);
    }
}
