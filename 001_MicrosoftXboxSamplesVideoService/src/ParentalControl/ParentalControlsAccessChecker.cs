using System;
using System.Linq;
using GalaSoft.MvvmLight.Messaging;
using Microsoft.Xbox.Samples.Video.Common.Exceptions;
using Microsoft.Xbox.Samples.Video.Common.Helpers;
using Microsoft.Xbox.Samples.Video.Common.Resources;
using Microsoft.Xbox.Samples.Video.Services.Messages;
using Microsoft.Xna.Framework.GamerServices;
using Ninject;

namespace Microsoft.Xbox.Samples.Video.Services.ParentalControl
{
    /// <summary>
    /// Checks a content rating against the first signed-in gamer only, and turns the known Guide
    /// and locale failures into a denial instead of a crash.
    /// </summary>
    public class ParentalControlsAccessChecker : IParentalControlsAccessChecker
    {
        [Inject]
        public Samples.Video.Services.SignedInGamers.ISignedInGamersProvider SignedInGamersProvider { get; set; }

        public bool CanAccess(ContentRating contentRating)
        {
            bool isUserAllowed;
            try
            {
                // Only the first signed-in gamer is passed, so other signed-in players don't count
                // toward the rating check.
                isUserAllowed = ContentRating.CanAccess(SignedInGamerCollectionToArray(Gamer.SignedInGamers), contentRating);
            }
            catch (InvalidOperationException)
            {
                // An InvalidOperationException here means denial. Nothing else is done with it.
                LogCanAccessInvalidOperationException();
                isUserAllowed = false;
            }
            catch (ArgumentException)
            {
                // An ArgumentException is treated as an unsupported locale. An error page is shown
                // only outside the US, and access is denied either way.
                ErrorIfNotUsLocale();
                isUserAllowed = false;
            }

            return isUserAllowed;
        }

        private static void ErrorIfNotUsLocale()
        {
            // non us local currently not supported
            if (!Localization.IsLocaleUs)
            {
                Messenger.Default.Send(
                    new NavigateToMessage(
                        Pages.ErrorPromptPage,
                        new ErrorData
                        {
                            Message = Localization.GetByLocalizationKey("ErrorPromptHeaderLabelNonUsLocalMessage"),
                            Title = Localization.GetByLocalizationKey("ErrorPromptHeaderLabelNonUsLocalTitle"),
                            ErrorOptionsProvided = ErrorOptions.OkOnly
                        }));
            }
        }

        /// <summary>
        /// The result always comes through the callback. It is false right away on a caught
        /// failure, or whatever the completion event reports.
        /// </summary>
        public void CanAccessAsync(ContentAccessType accessType, ContentRating contentRating, Action<bool> callback)
        {
            try
            {
                // The compiler will not allow an event handler to pass a lambda or anonymous function as
                // an argument in the delegate increment or decrement operation. To work around this we
                // create a temporary named function, add it to the event, and then continue
                // normal if to reset the state. It is removed first so it is on the static event
                // once, however many checks overlap; each completion carries its own callback.
                ContentRating.AccessConfirmationCompleted -= ContentRatingAccessConfirmationCompleted;
                ContentRating.AccessConfirmationCompleted += ContentRatingAccessConfirmationCompleted;

                // The callback goes in as the user state, and the completion handler casts it back
                // from there.
                var outerArgs = new object[] { SignedInGamerCollectionToArray(Gamer.SignedInGamers), accessType, contentRating, callback };

                NuiGuideHelper.BeginInvokeWhenGuideNotVisible(
                    new Action<SignedInGamer[], ContentAccessType, ContentRating, object>(
                        ContentRating.CanAccessAsync),
                    outerArgs);
            }
            catch (InvalidOperationException)
            {
                // Detach on failure so a stale handler isn't left subscribed to the static event.
                ContentRating.AccessConfirmationCompleted -= ContentRatingAccessConfirmationCompleted;
                LogCanAccessInvalidOperationException();
                callback.Invoke(false);
            }
            catch (ArgumentException)
            {
                // On this path the handler stays attached to the static event.
                ErrorIfNotUsLocale();
                callback.Invoke(false);
            }
        }

        public static void ContentRatingAccessConfirmationCompleted(object sender, ContentAccessConfirmationCompletedEventArgs e)
        {
            // The handler stays attached once; overlapping requests share the static event and
            // each completion answers the callback in its own user state.
            // The user state has to be the Action<bool> passed in by CanAccessAsync, or this cast
            // throws.
            var callback = (Action<bool>)e.UserState;
            callback(e.Result);
        }

        /// <summary>
        /// The collection argument is ignored. The array always holds exactly one entry,
        /// Gamer.SignedInGamers.FirstOrDefault(), and that entry is null when nobody is signed in.
        /// </summary>
        private static SignedInGamer[] SignedInGamerCollectionToArray(SignedInGamerCollection signedInGamerCollection)
        {
            return SignedInGamerCollectionToArrayCanAccessWorkaround(signedInGamerCollection);
        }

        private static SignedInGamer[] SignedInGamerCollectionToArrayCanAccessWorkaround(SignedInGamerCollection signedInGamerCollection)
        {
            // This is a workaround for ContentRating.CanAccess not handling a player with a guest
            // account sign in correctly. If a primary account is signed in LIVE but using a guest
            // account to play, the guest user would still be added.
            // Only the primary user is passed.
            return new[] { Gamer.SignedInGamers.FirstOrDefault() };
        }

        private static void LogCanAccessInvalidOperationException()
        {
            // Ignore the InvalidOperationException if you did not check that the Guide was busy
        }
    }
}
