/*
 * Tracks the signed-in gamers and the application owner, finds a gamer by gamertag, and shows
 * sign-in and upsell UI. It also answers combined privilege checks across signed-in gamers for
 * Live, premium video, social networks, purchasing and unsafe programming.
 */
using System.Collections.Generic;

namespace Microsoft.Xbox.Samples.Video.Services.SignedInGamers
{
    public interface ISignedInGamersProvider
    {
        ISignedInGamer ApplicationOwnerUser { get; }

        List<ISignedInGamer> SignedInGamers { get; }

        void ShowSignIn();

        bool SignedInGamersHaveXboxLiveAccess();

        bool SignedInGamersHavePremiumVideoAccess();

        void ShowUpsell();

        ISignedInGamer GetSignedInGamer(string gamerTag);

        bool AllowUnsafeProgramming();

        bool SignedInGamersHaveSocialNetworkAccess();

        bool SignedInGamersHavePurchasingEnabled();
    }
}
