using System.Collections.Generic;
using System.Linq;
using GalaSoft.MvvmLight.Messaging;
using Microsoft.Xbox.Input;
using Microsoft.Xbox.Samples.Video.Common.Authentication;
using Microsoft.Xbox.Samples.Video.Common.InversionOfControl;
using Microsoft.Xbox.Samples.Video.Services.Messages;
using Microsoft.Xna.Framework.GamerServices;

namespace Microsoft.Xbox.Samples.Video.Services.SignedInGamers
{
    /// <summary>
    /// Service layer for signed in gamer properties and methods.
    /// Created for testability
    /// </summary>
    public class SignedInGamersProvider : ISignedInGamersProvider, IAppService
    {
        /// <summary>
        /// Injected optionally; StartService resolves it from the container if nothing was set.
        /// </summary>
        public IAuthenticatedUserRepository AuthenticatedUserRepository { get; set; }

        /// <summary>
        /// Gets the application owner.
        /// </summary>
        public ISignedInGamer ApplicationOwnerUser
        {
            get
            {
                SignedInGamerWrapper owner = null;
                if (AuthenticatedUserRepository != null && AuthenticatedUserRepository.AuthenticatedUser != null)
                {
                    // The authenticated user is preferred as owner, matched by exact,
                    // case-sensitive gamertag.
                    owner = GetSignedInGamer(AuthenticatedUserRepository.AuthenticatedUser.GamerTag) as SignedInGamerWrapper;
                }

                if (owner == null)
                {
                    // Falls back to the first gamer signed in to Live; stays null when no one is
                    // signed in.
                    SignedInGamer signedInGamer = SignedInGamer.SignedInGamers.Where(g => g.IsSignedInToLive).FirstOrDefault();
                    if (signedInGamer != null)
                    {
                        owner = new SignedInGamerWrapper(signedInGamer);
                    }
                }

                return owner;
            }
        }

        /// <summary>
        /// Gets the signed in gamers and XBLC status.
        /// </summary>
        public List<ISignedInGamer> SignedInGamers
        {
            get
            {
                List<ISignedInGamer> results = new List<ISignedInGamer>();
                // New wrappers are created on every call, so results should not be compared by
                // reference across calls.
                SignedInGamer.SignedInGamers.Cast<SignedInGamer>().ToList().ForEach(record => results.Add(new SignedInGamerWrapper(record)));

                return results;
            }
        }

        /// <summary>
        /// Show the system sign in UI.
        /// </summary>
        public void ShowSignIn()
        {
            // If user is in Kinect Modality forward the authenticated user request to Kinect
            if (Kinect.CurrentInputModality == InputModality.Kinect)
            {
                // In Kinect mode the sign-in UI is aimed at the engaged, tracked user rather than
                // a controller pane.
                SignedInGamer.ShowSignInForTrackedUser(Kinect.EngagedUserInformation.TrackingId, true);
            }
            else
            {
                // Asks for a single pane, with only online profiles offered.
                SignedInGamer.ShowSignIn(1, true);
            }
        }

        /// <summary>
        /// Determines whether any signed in gamer has xbox live access.
        /// </summary>
        /// <returns>Returns true of any of the signed in users have Xbox Live Access.</returns>
        public bool SignedInGamersHaveXboxLiveAccess()
        {
            bool hasLiveAccess = this.SignedInGamers.Any(g => g.IsSignedInToLive);

            return hasLiveAccess;
        }

        /// <summary>
        /// Determines whether any signed in gamer has video access.
        /// </summary>
        /// <returns>Returns true of any of the signed in users have Premium Video Access.</returns>
        public bool SignedInGamersHavePremiumVideoAccess()
        {
            bool hasVideoAccess = this.SignedInGamers.Any(g => g.AllowPremiumVideo);

            return hasVideoAccess;
        }

        /// <summary>
        /// Show xbox live upsell screen for first signed in gamer.
        /// </summary>
        public void ShowUpsell()
        {
            // The property is read twice, so the owner is worked out again and could change
            // between the check and the call.
            if (ApplicationOwnerUser != null)
            {
                ApplicationOwnerUser.ShowUpSell();
            }
        }

        /// <summary>
        /// Gets the signed in gamer.
        /// </summary>
        /// <param name="gamerTag">Gamer tag</param>
        /// <returns>ISignedInGamer</returns>
        public ISignedInGamer GetSignedInGamer(string gamerTag)
        {
            return this.SignedInGamers.Where(g => g.Gamertag.Equals(gamerTag)).FirstOrDefault();
        }

        public void StartService()
        {
            // Both events are subscribed on every start and never removed, so starting twice sends
            // each message twice.
            SignedInGamer.SignedIn += SignedInGamer_SignedIn;
            SignedInGamer.SignedOut += SignedInGamer_SignedOut;

            if (AuthenticatedUserRepository == null)
            {
                AuthenticatedUserRepository = IoC.Get<IAuthenticatedUserRepository>();
            }
        }

        private void SignedInGamer_SignedOut(object sender, SignedOutEventArgs e)
        {
            Messenger.Default.Send(new XboxLiveUserSignedOutMessage(e.Gamer.Gamertag));
        }

        private void SignedInGamer_SignedIn(object sender, SignedInEventArgs e)
        {
            Messenger.Default.Send(new XboxLiveUserSignedInMessage(e.Gamer.Gamertag));
        }

        public void StopService()
        {
            SignedInGamer.SignedIn -= SignedInGamer_SignedIn;
            SignedInGamer.SignedOut -= SignedInGamer_SignedOut;
        }

        /// <summary>
        /// Determines whether all signed in gamer(s) have allowunsafe programming.
        /// </summary>
        /// <returns>Returns true if all of the signed in users have AllowUnsafeProgramming.</returns>
        public bool AllowUnsafeProgramming()
        {
            // With no gamer signed in nobody has allowed it, so an empty list allows no unsafe
            // programming.
            List<ISignedInGamer> gamers = this.SignedInGamers;
            return gamers.Count > 0 && gamers.All(gamer => gamer.AllowUnsafeProgramming);
        }

        /// <summary>
        /// Determines whether any signed in gamer has social network access.
        /// </summary>
        /// <returns>Returns true of any of the signed in users have social network access.</returns>
        public bool SignedInGamersHaveSocialNetworkAccess()
        {
            bool SocialAccess = this.SignedInGamers.Any(gamer => gamer.AllowSocialNetworkAccess);

            return SocialAccess;
        }

        /// <summary>
        /// Determines whether the application owner has purchasing enabled.
        /// </summary>
        /// <returns>Returns true if Marketplace purchasing is enabled for the application owner.</returns>
        public bool SignedInGamersHavePurchasingEnabled()
        {
            //make sure the application owner (primary account) is the one that has purchasing enabled,
            // Marketplace purchases can't be made on behalf of a guest account
            ISignedInGamer owner = ApplicationOwnerUser;
            return owner != null && owner.AllowPurchaseContent;
        }
    }
}
