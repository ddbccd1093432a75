using System;
using System.Collections.Generic;
using Microsoft.Xbox.Input;
using Microsoft.Xbox.Samples.Video.Common.Helpers;
using Microsoft.Xbox.Samples.Video.Services.SignedInGamers;
using Microsoft.Xna.Framework.GamerServices;

namespace Microsoft.Xbox.Samples.Video.Services.Presence
{
    /// <summary>
    /// Responsible for displaying pop-ups requesting the presence share permission.
    /// </summary>
    public class BroadcastPresenceDialogProvider : IBroadcastPresenceDialogProvider
    {
        /// <summary>
        /// Displays the rich presence sharing warning pop-up, presenting the user with the option
        /// of deciding to share his/her rich presence sharing with followers or not.
        /// </summary>
        /// <param name="title">The title of the MessageBox.</param>
        /// <param name="message">The message of the MessageBox.</param>
        /// <param name="gamers">The gamers whose presence is going to be broadcasted.</param>
        /// <param name="callback">The callback that will get called once the Output has completed. This value can be null.</param>
        public void NotifyRichPresenceSharing(string title, string message, List<ISignedInGamer> gamers, Action<bool> callback)
        {
            // A single OK button means the viewer can only acknowledge or dismiss; the callback
            // receives the cancelled flag as its answer.
            MessageBox popUp = new MessageBox()
            {
                Title = title,
                Text = message,
                Buttons = new List<string>() { "OK" }
            };

            // The handler is attached per dialog and detached in MessageBoxCompleted, so repeated
            // prompts do not pile up handlers.
            popUp.Completed += MessageBoxCompleted;

            // With Kinect input the dialog has to be opened for the engaged user's tracking id;
            // otherwise the controller overload is used.
            if (Kinect.CurrentInputModality == InputModality.NaturalUserInterface)
            {
                // Opening is deferred until the Guide is closed, since a system dialog cannot open
                // while it shows; the callback rides along as user state.
                NuiGuideHelper.BeginInvokeWhenGuideNotVisible(
                    new Action<int, object>(popUp.OpenAsync),
                    new object[] { Kinect.EngagedUserInformation.TrackingId, callback });
            }
            else
            {
                NuiGuideHelper.BeginInvokeWhenGuideNotVisible(
                    new Action<object>(popUp.OpenAsync),
                    new object[] { callback });
            }
        }

        /// <summary>
        /// Runs when the message box closes; the user state is the callback that
        /// NotifyRichPresenceSharing passed, so it must not be null.
        /// </summary>
        private void MessageBoxCompleted(object sender, MessageBoxCompletedEventArgs e)
        {
            MessageBox messageBox = (MessageBox)sender;
            messageBox.Completed -= MessageBoxCompleted;

            // The callback is queued at the end of the UI queue so it runs after the dialog has
            // fully closed.
            DispatcherHelper.BeginInvokeAtEndOfUiQueue(delegate
            {
                ((Action<bool>)e.UserState)(e.Cancelled);
            });
        }

        /// <summary>
        /// Prompts the specified user to decide whether to allow or not video sharing.
        /// </summary>
        /// <param name="gamer">The gamer whose video sharing is going to be requested.</param>
        /// <param name="userState">The user state passed back to the callback.</param>
        /// <param name="callback">The callback that will get called once the user confirmed his/her video sharing.</param>
        public void ConfirmVideoSharing(ISignedInGamer gamer, VideoSharingConfirmUserState userState, Action<bool, VideoSharingConfirmUserState> callback)
        {
            // Removed first so the handler is on the static event once, however many requests
            // overlap; each completion carries its own callback in its user state.
            VideoSharing.ConfirmationCompleted -= VideoSharing_ConfirmationCompleted;
            VideoSharing.ConfirmationCompleted += VideoSharing_ConfirmationCompleted;

            if (Kinect.CurrentInputModality == InputModality.NaturalUserInterface)
            {
                // Argument order must match the ConfirmAsync overload of gamer, tracking id and
                // state exactly, since it is invoked by reflection-style array.
                var arguments = new object[] 
                { 
                   gamer.RealSubject, 
                   Kinect.EngagedUserInformation.TrackingId, 
                   new VideoSharingAsyncStruct()
                        {
                           Callback = callback,
                           UserState = userState
                        }
                };

                // The callback and caller state are wrapped together so the completion handler can
                // recover both.
                NuiGuideHelper.BeginInvokeWhenGuideNotVisible(new Action<SignedInGamer, int, VideoSharingAsyncStruct>(VideoSharing.ConfirmAsync), arguments); 
            } 
            else 
            {
                // Controller overload: same arguments without the Kinect tracking id.
                var arguments = new object[]
                {
                    gamer.RealSubject,
                    new VideoSharingAsyncStruct()
                    {
                        Callback = callback,
                        UserState = userState
                    }
                };

                NuiGuideHelper.BeginInvokeWhenGuideNotVisible(new Action<SignedInGamer, VideoSharingAsyncStruct>(VideoSharing.ConfirmAsync), arguments);
            }
        }

        /// <summary>
        /// Completions whose state is not a VideoSharingAsyncStruct are ignored.
        /// </summary>
        private void VideoSharing_ConfirmationCompleted(object sender, VideoSharingConfirmationCompletedEventArgs e)
        {
            VideoSharingAsyncStruct userStateStruct = e.UserState as VideoSharingAsyncStruct;

            if (userStateStruct != null)
            {
                // The handler stays attached once, so each completion answers its own request once.
                DispatcherHelper.BeginInvokeAtEndOfUiQueue(
                    delegate 
                    {
                        userStateStruct.Callback(e.IsEnabled, userStateStruct.UserState);
                    });
            }
        }

        /// <summary>
        /// Pairs the caller's callback with its user state so one object can travel as the async
        /// user state.
        /// </summary>
        private class VideoSharingAsyncStruct
        {
            public VideoSharingConfirmUserState UserState { get; set; }

            public Action<bool, VideoSharingConfirmUserState> Callback { get; set; }
        }
    }
}
