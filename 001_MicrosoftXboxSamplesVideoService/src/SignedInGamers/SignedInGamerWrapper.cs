using System;
using System.IO;
using Microsoft.Xbox.Input;
using Microsoft.Xbox.Samples.Video.Common;
using Microsoft.Xbox.Samples.Video.Common.Helpers;
using Microsoft.Xna.Framework.GamerServices;

namespace Microsoft.Xbox.Samples.Video.Services.SignedInGamers
{
    /// <summary>
    /// Adapts an XNA SignedInGamer to ISignedInGamer. Under voice input, the Guide calls go to the
    /// engaged Kinect user.
    /// </summary>
    public class SignedInGamerWrapper : ISignedInGamer
    {
        /// <summary>
        /// Specifies the Real subject of the xna signed in gamer.
        /// </summary>
        private readonly SignedInGamer realSignedInGamerSubject;

        /// <summary>
        /// Initializes a new instance of the <see cref="SignedInGamerWrapper"/> class.
        /// </summary>
        /// <param name="signedInGamer">The signed in gamer.</param>
        public SignedInGamerWrapper(SignedInGamer signedInGamer)
        {
            this.realSignedInGamerSubject = signedInGamer;
        }

        /// <summary>
        /// Gets the gamertag associated with the current gamer.
        /// </summary>
        public string Gamertag
        {
            get
            {
                return this.realSignedInGamerSubject.Gamertag;
            }
        }

        public void ShowUpSell()
        {
            // if we try to show ShowUpSell while the guide is visible, we will get an InvalidOperationException
            if (!Guide.IsVisible)
            {
                // With voice input, the engaged Kinect user's tracking id is passed so the Guide
                // UI targets the person who spoke.
                if (Kinect.CurrentInputModality == InputModality.Voice)
                {
                    this.realSignedInGamerSubject.ShowUpSell(Kinect.EngagedUserInformation.TrackingId);
                }
                else
                {
                    this.realSignedInGamerSubject.ShowUpSell();
                }
            }
        }

        /// <summary>
        /// Calls BeginShowMarketplace, choosing the overloaded method based on whether a user is engaged.
        /// </summary>
        /// <param name="purchaseOrder">The purchase order.</param>
        /// <param name="callback">The callback.</param>
        /// <param name="state">The state.</param>
        /// <returns>
        /// The result of the asynchronous operation.
        /// </returns>
        public IAsyncResult BeginShowMarketplace(string purchaseOrder, AsyncCallback callback, object state)
        {
            // For Demo builds. Disable the purchasing flow.
            if (!Settings.IsPurchasingEnabled)
            {
                // When purchasing is off, the callback runs right away with a null result and null
                // is returned. EndShowMarketplace has to cope with that.
                callback(null);
                return null;
            }

            return Kinect.CurrentInputModality == InputModality.Voice ?
                this.realSignedInGamerSubject.BeginShowMarketplace(Kinect.EngagedUserInformation.TrackingId, purchaseOrder, callback, state) :
                this.realSignedInGamerSubject.BeginShowMarketplace(default(int?), purchaseOrder, callback, state);
        }


        /// <summary>
        /// End show marketplace
        /// </summary>
        /// <param name="result">The result of a previous call to BeginShowMarketplace.</param>
        /// <returns>
        /// a Marketplace receipt
        /// </returns>
        public string EndShowMarketplace(IAsyncResult result)
        {
            // This matches the disabled path in BeginShowMarketplace, which returned a fixed
            // receipt without touching the null result.
            if (!Settings.IsPurchasingEnabled)
            {
                return "receipt (purchasing disabled)";
            }

            try
            {
                return this.realSignedInGamerSubject.EndShowMarketplace(result);
            }
            catch (InvalidOperationException)
            {
                // A Marketplace InvalidOperationException gives back an empty receipt instead of
                // an exception.
                return string.Empty;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="SignedInGamer"/> is signed in to live.
        /// </summary>
        /// <value>
        ///   <c>true</c> if [signed in to live]; otherwise, <c>false</c>.
        /// </value>
        public bool IsSignedInToLive
        {
            get
            {
                return this.realSignedInGamerSubject.IsSignedInToLive;
            }
        }

        public SignedInGamer RealSubject
        {
            get
            {
                return this.realSignedInGamerSubject;
            }
        }

        #region PresenceMode

        public string PresenceMode
        {
            get
            {
                return this.realSignedInGamerSubject.Presence.PresenceModeString;
            }

            set
            {
                this.realSignedInGamerSubject.Presence.PresenceModeString = value;
            }
        }

        #endregion PresenceMode

        public void SetPresenceProperty(string key, string value)
        {
            // The XNA SDK only stores presence settings for a specific user for the length of the run; therefore, we must
            // store it every time.
            this.realSignedInGamerSubject.Presence.Properties[key] = value;
        }

        public string GetPresenceProperty(string key)
        {
            // This throws if the key was never set in this run, or if its value is null.
            return realSignedInGamerSubject.Presence.Properties[key].ToString();
        }

        /// <summary>
        /// Gets a value indicating whether allows premium video.
        /// </summary>
        /// <value>
        /// <c>true</c> if allows premium video; otherwise, <c>false</c>.
        /// </value>
        public bool AllowPremiumVideo
        {
            get { return this.realSignedInGamerSubject.Privileges.AllowPremiumVideo; }
        }

        /// <summary>
        /// Gets the gamer picture.
        /// </summary>
        /// <value>
        /// The gamer picture.
        /// </value>
        public Stream GamerPicture
        {
            get
            {
                // The cast to Gamer selects the base GetProfile call.
                return ((Gamer)this.realSignedInGamerSubject).GetProfile().GetGamerPicture();
            }
        }

        /// <summary>
        /// Gets the player index.
        /// </summary>
        /// <value>
        /// The player index.
        /// </value>
        public int PlayerIndex
        {
            get
            {
                // This converts the XNA PlayerIndex enum to its underlying int.
                return (int)this.realSignedInGamerSubject.PlayerIndex;
            }
        }

        public bool AllowUnsafeProgramming
        {
            get
            {
                return this.realSignedInGamerSubject.Privileges.AllowUnsafeProgramming;
            }
        }

        public bool AllowSocialNetworkAccess
        {
            get
            {
                return this.realSignedInGamerSubject.Privileges.AllowSocialNetworkAccess;
            }
        }

        public bool AllowPurchaseContent
        {
            get
            {
                return this.realSignedInGamerSubject.Privileges.AllowPurchaseContent;
            }
        }

        /// <summary>
        /// Shows the parental control passcode async.
        /// </summary>
        /// <param name="callback">The callback.</param>
        public void ShowParentalControlPasscodeAsync(Action<bool> callback)
        {
            // The compiler will not allow an event handler to pass a lambda or anonymous function as
            // an argument in the delegate increment or decrement operation. To work around this we
            // create a temporary named function, add it to the event, and then continue
            // normal if to reset the state.
            this.RealSubject.ShowParentControlPasscodeCompleted += this.RealSubjectShowParentControlPasscodeCompleted;

            if (Kinect.CurrentInputModality == InputModality.Voice)
            {
                // The callback is passed as the user state. The completion handler gets it back by
                // casting.
                NuiGuideHelper.BeginInvokeWhenGuideNotVisible(new Action<int, object>(this.RealSubject.ShowParentalControlPasscodeAsync), Kinect.EngagedUserInformation.TrackingId, callback);
            }
            else
            {
                NuiGuideHelper.BeginInvokeWhenGuideNotVisible(new Action<object>(this.RealSubject.ShowParentalControlPasscodeAsync), callback);
            }
        }

        /// <summary>
        /// Handler for ShowParentControlPasscodeCompleted event of the real subject
        /// </summary>
        /// <param name="sender">The sender of the event</param>
        /// <param name="e">The ShowParentControlPasscodeCompletedEventArgs</param>
        protected void RealSubjectShowParentControlPasscodeCompleted(object sender, ShowParentControlPasscodeCompletedEventArgs e)
        {
            // This detaches so each request's handler runs only once.
            this.RealSubject.ShowParentControlPasscodeCompleted -= this.RealSubjectShowParentControlPasscodeCompleted;

            // The user state has to be the Action<bool> passed to
            // ShowParentalControlPasscodeAsync.
            var callback = (Action<bool>)e.UserState;
            callback(e.PassCodeEntered);
        }
    }
}
