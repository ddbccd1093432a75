/*
 * Wraps a signed-in XNA gamer. It exposes the profile picture and gamertag, Live and privilege
 * flags, and presence properties and mode. It also offers marketplace and upsell UI and an async
 * parental passcode prompt.
 */
using System;
using System.IO;
using Microsoft.Xna.Framework.GamerServices;

namespace Microsoft.Xbox.Samples.Video.Services.SignedInGamers
{
    public interface ISignedInGamer
    {
        Stream GamerPicture { get; }

        string Gamertag { get; }

        void ShowUpSell();

        /// <summary>
        /// Follows the IAsyncResult Begin/End pattern; pass the result to EndShowMarketplace to
        /// obtain the string.
        /// </summary>
        IAsyncResult BeginShowMarketplace(string purchaseOrder, AsyncCallback callback, object state);

        string EndShowMarketplace(IAsyncResult result);

        bool IsSignedInToLive { get; }

        bool AllowPremiumVideo { get; }

        /// <summary>
        /// The underlying XNA SignedInGamer object.
        /// </summary>
        SignedInGamer RealSubject { get; }

        void SetPresenceProperty(string key, string value);

        string GetPresenceProperty(string key);

        string PresenceMode { get; set; }

        int PlayerIndex { get; }

        bool AllowUnsafeProgramming { get; }

        bool AllowSocialNetworkAccess { get; }

        bool AllowPurchaseContent { get; }

        void ShowParentalControlPasscodeAsync(Action<bool> callback);
    }
}
