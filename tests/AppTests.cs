/*
 * Drives a running app instance through each service's job and checks the outcome. Each test opens
 * one or more RunningApp instances in using blocks, sends Messenger messages or calls a service
 * taken from the app's container, then pumps the app with RunUntil until a condition holds or its
 * time runs out. Pages shown, the frame's current address, Guide dialogs and messages caught by
 * test registrations are the observable results. Static state such as gamer sign-ins, Kinect
 * status and content rating limits is set directly, and the parental control test restores its
 * changes in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Navigation;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Microsoft.Xbox.Controls;
using Microsoft.Xbox.Input;
using Microsoft.Xbox.Media;
using Microsoft.Xbox.Samples.Video.Common.Authentication;
using Microsoft.Xbox.Samples.Video.Common.Exceptions;
using Microsoft.Xbox.Samples.Video.Services;
using Microsoft.Xbox.Samples.Video.Services.Messages;
using Microsoft.Xbox.Samples.Video.Services.Navigation;
using Microsoft.Xbox.Samples.Video.Services.SignedInGamers;
using Microsoft.Xbox.Samples.Video.Services.Sound;
using Microsoft.Xbox.Samples.Video.Services.Cache;
using Microsoft.Xbox.Samples.Video.Services.DeepLinking;
using Microsoft.Xbox.Samples.Video.Services.Eas;
using Microsoft.Xbox.Samples.Video.Services.LiveProgram;
using Microsoft.Xbox.Samples.Video.Services.ParentalControl;
using Microsoft.Xbox.Samples.Video.Services.Presence;
using Microsoft.Xbox.Samples.Video.Services.Sample;
using Microsoft.Xbox.Samples.Video.Services.Sample.Models;
using Microsoft.Xbox.Samples.Video.Services.SocialNetwork;
using Microsoft.Xbox.Samples.Video.Services.VuiApp;
using Microsoft.Xbox.Samples.Video.Services.XboxAuthorization;
using Microsoft.Xbox.Samples.Video.Models;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using Xunit;

namespace Microsoft.Xbox.Samples.Video.Tests
{
    /// <summary>
    /// The services' jobs, each through the real App on the Sample family.
    /// </summary>
    public class AppTests
    {
        [Fact]
        public void NavigationPassesDataAndBackFollowsEachPagesBackAction()
        {
            // The page count grows with each page shown, back navigation included, so the counts
            // below follow every forward and back step.
            using (RunningApp app = new RunningApp())
            {
                // Passing data with a navigation is expected to add a state query to the address,
                // and the navigation service is expected to hand back the very same object for
                // that address.
                ErrorData data = new ErrorData { Title = "data" };
                Messenger.Default.Send(new NavigateToMessage(TestPage.Saying(BackAction.NavigateBack), data));
                Assert.True(app.RunUntil(() => app.Pages.Count == 1));
                Uri shown = app.Frame.CurrentSource;
                Assert.StartsWith(TestPage.Address.OriginalString + "?_state=", shown.OriginalString);
                var navigation = app.Get<INavigationService>();
                Assert.Same(data, navigation.GetPostNavigationData(new NavigationContext(shown)));
                // The bare address carries no state, so no data is expected for it.
                Assert.Null(navigation.GetPostNavigationData(new NavigationContext(TestPage.Address)));

                bool overridden = false;
                // A back override on the page is expected to run instead of navigating, so no page
                // is added and the count stays at two.
                Messenger.Default.Send(new NavigateToMessage(TestPage.Saying(BackAction.NavigateBack, backOverride: () => overridden = true)));
                Assert.True(app.RunUntil(() => app.Pages.Count == 2));
                Uri second = app.Frame.CurrentSource;
                Messenger.Default.Send(new NavigateBackMessage());
                Assert.True(app.RunUntil(() => overridden));

                // With a plain back action, going back shows the previous page again, so the count
                // goes from three to four and the address matches the second page's.
                Messenger.Default.Send(new NavigateToMessage(TestPage.Saying(BackAction.NavigateBack)));
                Assert.True(app.RunUntil(() => app.Pages.Count == 3));
                Messenger.Default.Send(new NavigateBackMessage());
                Assert.True(app.RunUntil(() => app.Pages.Count == 4));
                Assert.Equal(second, app.Frame.CurrentSource);

                // A page whose back action exits the app is expected to lead to the exit
                // confirmation page instead.
                Messenger.Default.Send(new NavigateToMessage(TestPage.Saying(BackAction.ExitApp)));
                Assert.True(app.RunUntil(() => app.Pages.Count == 5));
                Messenger.Default.Send(new NavigateBackMessage());
                Assert.True(app.RunUntilShown(Pages.ConfirmExitPage));

                bool canceled = false;
                Messenger.Default.Register<DeepLinkCanceledMessage>(this, m => canceled = true);
                // A back from a page whose back action goes home is expected to show the landing
                // page and to send a deep link cancel message, which the registration above
                // catches; the confirmation page shown before counts as the sixth page, hence
                // seven here.
                Messenger.Default.Send(new NavigateToMessage(TestPage.Saying(BackAction.NavigateHome)));
                Assert.True(app.RunUntil(() => app.Pages.Count == 7));
                Messenger.Default.Send(new NavigateBackMessage());
                Assert.True(app.RunUntilShown(Pages.VodLandingPage));
                Assert.True(canceled);

                // An error message is expected to show the error prompt page with the same data
                // attached to its address.
                Messenger.Default.Send(new NavigateToErrorMessage(data));
                Assert.True(app.RunUntilShown(Pages.ErrorPromptPage));
                Assert.Same(data, navigation.GetPostNavigationData(new NavigationContext(app.Frame.CurrentSource)));
            }

            using (RunningApp app = new RunningApp())
            {
                // On a fresh app with nothing shown, going back is expected to ask for exit
                // confirmation, and the shutdown message is expected to stop the app.
                Messenger.Default.Send(new NavigateBackMessage());
                Assert.True(app.RunUntilShown(Pages.ConfirmExitPage));
                Messenger.Default.Send(new ApplicationShutdownMessage());
                Assert.True(app.RunUntil(() => !app.App.IsRunning));
            }
        }

        [Fact]
        public void LegendFollowsThePageAndThePadGoesBackOrHome()
        {
            using (RunningApp app = new RunningApp())
            {
                // Before any page is shown the legend holds only the select text, with the other
                // three slots null.
                Assert.Equal(new[] { "Select", null, null, null }, Legend.GetButtonTexts(app.Frame));
                // A home page with a back action that navigates back is expected to show the exit
                // text in the second slot and an empty third slot.
                Messenger.Default.Send(new NavigateToMessage(TestPage.Saying(BackAction.NavigateBack, NavigationItemType.Home)));
                Assert.True(app.RunUntil(() => Legend.GetButtonTexts(app.Frame)[1] == "Exit"));
                Assert.Equal(string.Empty, Legend.GetButtonTexts(app.Frame)[2]);
                app.Frame.PressButton(GamePadButton.X);

                // A modal dialog whose back action exits the app is expected to show exit and
                // leave both remaining slots empty.
                Messenger.Default.Send(new NavigateToMessage(TestPage.Saying(BackAction.ExitApp, NavigationItemType.ModalDialog)));
                Assert.True(app.RunUntil(() => app.Pages.Count == 2));
                Assert.Equal(new[] { "Select", "Exit", string.Empty, string.Empty }, Legend.GetButtonTexts(app.Frame));

                // An ordinary page is expected to offer back and app home; pressing X on it is
                // expected to reach the landing page, the fourth page shown.
                Messenger.Default.Send(new NavigateToMessage(TestPage.Saying(BackAction.NavigateBack)));
                Assert.True(app.RunUntil(() => app.Pages.Count == 3));
                Assert.Equal(new[] { "Select", "Back", "App home", string.Empty }, Legend.GetButtonTexts(app.Frame));
                app.Frame.PressButton(GamePadButton.X);
                Assert.True(app.RunUntilShown(Pages.VodLandingPage));

                // The frame loaded message comes before the B press, and the single back press is
                // expected to play exactly one sound and return to the plain test page address as
                // the fifth page shown.
                int sounds = 0;
                SoundEffect.Played += (s, e) => sounds++;
                Messenger.Default.Send(new XboxApplicationFrameLoadedMessage());
                app.Frame.PressButton(GamePadButton.B);
                Assert.True(app.RunUntil(() => app.Pages.Count == 5));
                Assert.Equal(1, sounds);
                Assert.Equal(TestPage.Address, app.Frame.CurrentSource);
            }
        }

        [Fact]
        public void VoiceCommandsGoHomeGoBackAndRunThePagesOwnCommands()
        {
            using (RunningApp app = new RunningApp())
            {
                // With no page shown the go home command is not taken; after one page it is,
                // matched without regard to letter case.
                Assert.False(VuiBar.Current.Hear("Go home"));
                Messenger.Default.Send(new NavigateToMessage(TestPage.Saying(BackAction.NavigateBack)));
                Assert.True(app.RunUntil(() => app.Pages.Count == 1));
                Assert.True(VuiBar.Current.Hear("go home"));
                Assert.True(app.RunUntilShown(Pages.VodLandingPage));
                // From an endpoint page, the go back command is expected to send exactly one back
                // message, counted by the registration below, and to return to the landing page.
                Messenger.Default.Send(new NavigateToMessage(TestPage.Saying(BackAction.NavigateBack, NavigationItemType.Endpoint)));
                Assert.True(app.RunUntil(() => app.Pages.Count == 3));
                Messenger.Default.Send(new XboxApplicationFrameLoadedMessage());
                int backs = 0;
                Messenger.Default.Register<NavigateBackMessage>(this, m => backs++);
                Assert.True(VuiBar.Current.Hear("Go back"));
                Assert.Equal(1, backs);
                Assert.True(app.RunUntilShown(Pages.VodLandingPage));

                // On a modal dialog whose back action exits the app, the go back command is
                // expected not to be taken.
                Messenger.Default.Send(new NavigateToMessage(TestPage.Saying(BackAction.ExitApp, NavigationItemType.ModalDialog)));
                Assert.True(app.RunUntil(() => app.Pages.Count == 5));
                Assert.False(VuiBar.Current.Hear("Go back"));

                int played = 0;
                var view = app.Get<IVuiViewService>();
                // A custom command is matched without regard to letter case, while a phrase with
                // no command is refused.
                view.AddAllCustomVuiCommands(new List<KeyValuePair<string, ICommand>> { new KeyValuePair<string, ICommand>("Play", new RelayCommand(() => played++)) });
                Assert.True(VuiBar.Current.Hear("play"));
                Assert.False(VuiBar.Current.Hear("pause"));
                // Placing the custom command at index zero with true is expected to make it appear
                // among the bar's primary commands.
                view.AddCustomVuiBarCommandAt(0, true);
                Assert.Contains("Play", VuiBar.Current.PrimaryCommands.Select(c => c.DisplayText));
                // After removal the phrase is no longer taken, and the command is expected to have
                // run once, from the earlier phrase only.
                view.RemoveAllCustomVuiCommands();
                Assert.False(VuiBar.Current.Hear("play"));
                Assert.Equal(1, played);

                // The search command is added by hand to the primary commands; hearing it is
                // expected to show the search page.
                VuiBar.Current.PrimaryCommands.Add(app.Get<GlobalVuiAppService>().SearchCommand);
                Assert.True(VuiBar.Current.Hear("Search"));
                Assert.True(app.RunUntilShown(Pages.SearchPage));
            }
        }

        [Fact]
        public void KinectReadinessFollowsTheSensor()
        {
            using (RunningApp app = new RunningApp())
            {
                // Readiness is expected to follow the device status both ways, while the two
                // status assignments are expected to produce only one change message.
                int changes = 0;
                Messenger.Default.Register<KinectDeviceStatusChangedMessage>(this, m => changes++);
                var kinect = app.Get<IKinectService>();
                Kinect.DeviceStatus = KinectDeviceStatus.NotConnected;
                Assert.False(kinect.IsKinectReady);
                Kinect.DeviceStatus = KinectDeviceStatus.Ready;
                Assert.True(kinect.IsKinectReady);
                Assert.Equal(1, changes);
            }
        }

        [Fact]
        public void SoundsAreSetOnButtonsAndBackWaitsForItsSound()
        {
            using (RunningApp app = new RunningApp())
            {
                var sounds = app.Get<ISoundService>();
                Control back = new Control();
                // The back sound is expected to set the default back click address on the control,
                // and the exit button sound to clear it to null on that same control.
                sounds.SetBackSound(back);
                Assert.Equal(Sounds.DefaultButtonBackUri, Sounds.GetButtonClickUri(back));
                sounds.SetExitButtonSound(back);
                Assert.Null(Sounds.GetButtonClickUri(back));
                // A null control is passed only to check that the call completes without an
                // exception.
                sounds.SetBackSound(null);

                bool done = false;
                DateTime start = DateTime.UtcNow;
                // The callback is expected to run only after the back sound, so at least 200
                // milliseconds pass between the call and its completion.
                sounds.PlayNavigateBackSound(() => done = true);
                Assert.True(app.RunUntil(() => done));
                Assert.True(DateTime.UtcNow - start >= TimeSpan.FromMilliseconds(200));
            }
        }

        [Fact]
        public void SignedInGamersTheirOwnerPrivilegesAndGoldUpsell()
        {
            // The app starts with one gamer signed in, who is expected to stay the application
            // owner after a second gamer signs in.
            using (RunningApp app = new RunningApp("Sample", null, "Alice"))
            {
                var gamers = app.Get<ISignedInGamersProvider>();
                List<string> signedIn = new List<string>();
                Messenger.Default.Register<XboxLiveUserSignedInMessage>(this, m => signedIn.Add(m.GamerTag));
                // The second sign-in is expected to send one signed-in message carrying its
                // gamertag, and the signed-in list is expected to keep sign-in order.
                SignedInGamer.SignIn("Bob", true);
                Assert.Equal(new[] { "Bob" }, signedIn);
                Assert.Equal(new[] { "Alice", "Bob" }, gamers.SignedInGamers.Select(g => g.Gamertag));
                Assert.Null(gamers.GetSignedInGamer("Carol"));
                // Both gamers are expected to be authenticated, so the count of authentications
                // reaches two.
                Assert.True(app.RunUntil(() => app.Authentications == 2));
                Assert.Equal("Alice", gamers.ApplicationOwnerUser.Gamertag);
                Assert.True(gamers.SignedInGamersHaveXboxLiveAccess());

                // With no gamer allowed premium video the upsell dialog is shown; answering it
                // with the first button is expected to grant nothing.
                Assert.False(gamers.SignedInGamersHavePremiumVideoAccess());
                Assert.False(gamers.SignedInGamersHavePurchasingEnabled());
                gamers.ShowUpsell();
                Assert.Equal("Upsell", Guide.Dialogs.Single().Kind);
                Guide.Dialogs.Single().Answer(0);
                Assert.False(gamers.SignedInGamersHavePremiumVideoAccess());
                // Granting premium video to only the last gamer is expected to be enough for the
                // signed-in gamers as a group.
                Gamer.SignedInGamers.Last().Privileges.AllowPremiumVideo = true;
                Assert.True(gamers.SignedInGamersHavePremiumVideoAccess());
                Assert.False(gamers.AllowUnsafeProgramming());

                // Each sign-out is expected to send a message carrying the gamertag; unsafe
                // programming stays refused before and after all gamers leave.
                string signedOut = null;
                Messenger.Default.Register<XboxLiveUserSignedOutMessage>(this, m => signedOut = m.GamerTag);
                SignedInGamer.SignOut("Bob");
                Assert.Equal("Bob", signedOut);
                SignedInGamer.SignOut("Alice");
                Assert.False(gamers.AllowUnsafeProgramming());
            }
        }

        [Fact]
        public void AuthenticationRedirectsToTheEulaOrTheDeepLinkAndAssociatesAnAccount()
        {
            // A fresh gamertag on each run is expected to give a new account, which is why the new
            // EULA flag is expected to be set at first authentication.
            string gamertag = "Gamer" + Guid.NewGuid().ToString("N").Substring(0, 8);
            using (RunningApp app = new RunningApp())
            {
                var users = app.Get<IAuthenticatedUserRepository>();
                // After the server configuration message the sign-in page is shown; the first
                // gamer is signed in with false and is expected not to be authenticated, so only
                // the fresh gamertag is listed.
                Messenger.Default.Send(new ServerConfigDownloadedMessage());
                Assert.True(app.RunUntilShown(Pages.SignInPage));
                SignedInGamer.SignIn("Offline", false);
                SignedInGamer.SignIn(gamertag, true);
                Assert.True(app.RunUntil(() => users.AuthenticatedUser != null));
                Assert.Equal(new[] { gamertag }, users.AuthenticatedUserGamerTags());
                Assert.True(users.AuthenticatedUser.IsNewEula);
                Assert.True(app.RunUntilShown(Pages.VodLandingPage));

                // With the usage data prompt already done, user initialization is expected to lead
                // to the EULA page, because the authenticated user still has a new EULA.
                app.Get<IUserSettingsDataRepository>().PromptedUserForUsageData = true;
                Messenger.Default.Send(new UserInitializedMessage());
                Assert.True(app.RunUntilShown(Pages.EulaPage));

                // Associating with the right credentials is expected to clear the new EULA flag;
                // with a wrong password the callback is expected not to run within a span of 1.
                AuthResponseModel associated = app.Answer<AuthResponseModel>(done => app.Get<IAuthenticationService>().AssociateActiveUser("alice", "harbor-lights-42", done));
                Assert.False(associated.IsNewEula);
                bool refused = false;
                app.Get<IAuthenticationService>().AssociateActiveUser("alice", "wrong", response => refused = true);
                Assert.False(app.RunUntil(() => refused, 1));

                // Once both gamers sign out the sign-in page returns and no user is authenticated;
                // signing in again is expected to bring back a user whose association was kept, so
                // the new EULA flag stays clear.
                SignedInGamer.SignOut(gamertag);
                SignedInGamer.SignOut("Offline");
                Assert.True(app.RunUntilShown(Pages.SignInPage));
                Assert.Null(users.AuthenticatedUser);
                SignedInGamer.SignIn(gamertag, true);
                Assert.True(app.RunUntilShown(Pages.VodLandingPage));
                Assert.True(app.RunUntil(() => users.AuthenticatedUser != null));
                Assert.False(users.AuthenticatedUser.IsNewEula);
            }

            // A launch with the guide deep link and the already associated gamertag is expected to
            // reach the live program guide once the user is initialized.
            using (RunningApp app = new RunningApp("Sample", "[guide]", gamertag))
            {
                Assert.True(app.RunUntil(() => app.Get<IAuthenticatedUserRepository>().AuthenticatedUser != null));
                app.Get<IUserSettingsDataRepository>().PromptedUserForUsageData = true;
                Messenger.Default.Send(new UserInitializedMessage());
                Assert.True(app.RunUntilShown(Pages.LiveProgramGuide));
            }
        }

        [Fact]
        public void DeepLinkLaunchOpensTheGuideOrLiveTvAndRefusesAnUnknownParameter()
        {
            // The live TV deep link is expected to show the gold upsell page while the gamer lacks
            // premium video, and the live player page on channel index zero once it is granted.
            using (RunningApp app = new RunningApp("Sample", "[livetv]", "Viewer"))
            {
                var deepLink = app.Get<IDeepLinkLaunchService>();
                Assert.True(deepLink.IsApplicationLaunchedDeepLinked);
                Assert.True(deepLink.LaunchDeepLink());
                Assert.True(app.RunUntilShown(Pages.GoldUpsellPage));

                Gamer.SignedInGamers.Single().Privileges.AllowPremiumVideo = true;
                deepLink.LaunchDeepLink();
                Assert.True(app.RunUntilShown(Pages.LivePlayerPage));
                var channel = (LiveChannelModel)app.Get<INavigationService>().GetPostNavigationData(new NavigationContext(app.Frame.CurrentSource));
                Assert.Equal(0, channel.Index);

                // After a deep link cancel message, launching is expected to report false.
                Messenger.Default.Send(new DeepLinkCanceledMessage());
                Assert.False(deepLink.LaunchDeepLink());
            }

            // An unknown deep link parameter is still launched but is expected to show only the
            // error prompt: after a further span of 0.3 exactly one page has been shown.
            using (RunningApp app = new RunningApp("Sample", "[nowhere]"))
            {
                Assert.True(app.Get<IDeepLinkLaunchService>().LaunchDeepLink());
                Assert.True(app.RunUntilShown(Pages.ErrorPromptPage));
                app.RunUntil(() => false, 0.3);
                Assert.Single(app.Pages);
            }

            using (RunningApp app = new RunningApp())
            {
                // Without a deep link, launching is expected to report false.
                Assert.False(app.Get<IDeepLinkLaunchService>().LaunchDeepLink());
            }
        }

        [Fact]
        public void ParentalControlFiltersObscuresOrAsksForThePasscode()
        {
            using (RunningApp app = new RunningApp("Sample", null, "Child"))
            {
                var parental = app.Get<IParentalControlService>();
                SampleMovieModel movie = SampleSettings.Movie();
                SampleSeriesModel series = SampleSettings.Series();
                Assert.Equal(ContentRatingFilterType.None, parental.CheckContentAccessibility(movie));
                // Two overlapping playback checks are expected to call each callback exactly once.
                int first = 0, second = 0;
                parental.CheckPlaybackContentAccessibility(movie, r => first++);
                parental.CheckPlaybackContentAccessibility(movie, r => second++);
                Assert.True(app.RunUntil(() => second == 1));
                Assert.Equal(1, first);
                // Lowering the movie level limit to 1 is expected to filter the movie out, so only
                // the series stays in the filtered list.
                ContentRating.MovieLevelLimit = 1;
                try
                {
                    Assert.Equal(ContentRatingFilterType.Filtered, parental.CheckContentAccessibility(movie));
                    Assert.Equal(new MediaContentModel[] { series }, parental.FilterRestricted(new List<MediaContentModel> { movie, series }));
                    // Once the gamer allows unsafe programming the movie is expected to be
                    // obscured instead of filtered, and so kept in the list.
                    Gamer.SignedInGamers.Single().Privileges.AllowUnsafeProgramming = true;
                    Assert.Equal(ContentRatingFilterType.Obfuscated, parental.CheckContentAccessibility(movie));
                    Assert.Equal(new[] { movie }, parental.FilterRestricted(new List<SampleMovieModel> { movie }));

                    // A playback check on restricted content is expected to ask for the passcode;
                    // answering with button 1 refuses playback and button 0 allows it.
                    bool? allowed = null;
                    parental.CheckPlaybackContentAccessibility(movie, result => allowed = result);
                    Assert.True(app.RunUntil(() => Guide.Dialogs.Any()));
                    Assert.Equal("Passcode", Guide.Dialogs.Single().Kind);
                    Guide.Dialogs.Single().Answer(1);
                    Assert.False(allowed);
                    parental.CheckPlaybackContentAccessibility(movie, result => allowed = result);
                    Assert.True(app.RunUntil(() => Guide.Dialogs.Any()));
                    Guide.Dialogs.Single().Answer(0);
                    Assert.True(allowed);

                    // With parental controls disabled nothing is expected to be restricted; they
                    // are enabled again so the locale check below runs under them.
                    parental.ParentalControlsDisabled = true;
                    Assert.Equal(ContentRatingFilterType.None, parental.CheckContentAccessibility(movie));
                    parental.ParentalControlsDisabled = false;

                    // Setting the locale to 12 is expected to obscure the movie and also show the
                    // error prompt page.
                    RuntimeHelpers.Locale = 12;
                    Assert.Equal(ContentRatingFilterType.Obfuscated, parental.CheckContentAccessibility(movie));
                    Assert.True(app.RunUntilShown(Pages.ErrorPromptPage));
                }
                finally
                {
                    // These are static values shared with other tests, so they are restored even
                    // when an assertion fails.
                    ContentRating.MovieLevelLimit = 255;
                    RuntimeHelpers.Locale = 36;
                }
            }
        }

        [Fact]
        public void PresenceSaysBrowsingOrWatchingAsEachGamerConsents()
        {
            // Two gamers are signed in; the browsing presence is expected to set the same usage
            // mode and status on both.
            using (RunningApp app = new RunningApp("Sample", null, "Viewer", "Guest"))
            {
                var presence = app.Get<IPresenceService>();
                presence.BroadcastBrowsingPresence();
                Assert.All(Gamer.SignedInGamers, g => Assert.Equal(new object[] { "UsageMode", "Browsing videos" }, new object[] { g.Presence.PresenceModeString, g.Presence.Properties["PRESENCESTATUS"] }));

                // A video presence asks each gamer in turn whether to share: the first agrees with
                // button 0 and the second refuses with button 1, then a message box follows and
                // the first gamer is marked as notified.
                presence.BroadcastVideoPresence(SampleSettings.Episode());
                AnswerNext(app, "VideoSharing", 0);
                AnswerNext(app, "VideoSharing", 1);
                AnswerNext(app, "MessageBox", 0);
                Assert.True(app.RunUntil(() => app.Get<IUserSettingsDataRepository>().GetNotifiedPresenceSharingForGamer("Viewer")));
                // The gamer who agreed is expected to show the series title, while the gamer who
                // refused is expected to show only a generic watching status.
                Assert.Equal("Watching Sample Series Title", Gamer.SignedInGamers[0].Presence.Properties["PRESENCESTATUS"]);
                Assert.Equal("Watching a video", Gamer.SignedInGamers[1].Presence.Properties["PRESENCESTATUS"]);

                // This broadcast is answered with button 0 for both sharing prompts and the
                // message box; the first gamer's status then names the movie, and a gamertag never
                // signed in reads as not notified.
                presence.BroadcastVideoPresence(SampleSettings.Movie());
                AnswerNext(app, "VideoSharing", 0);
                AnswerNext(app, "VideoSharing", 0);
                AnswerNext(app, "MessageBox", 0);
                Assert.Equal("Watching Sample Movie Title", Gamer.SignedInGamers[0].Presence.Properties["PRESENCESTATUS"]);
                Assert.False(app.Get<IUserSettingsDataRepository>().GetNotifiedPresenceSharingForGamer("Nobody"));
            }

            // Two broadcasts whose confirmations overlap are each answered once.
            using (RunningApp app = new RunningApp("Sample", null, "Viewer"))
            {
                // The gamer is marked as notified beforehand, so only the two sharing prompts are
                // answered, and the later broadcast's series title is expected to win.
                var presence = app.Get<IPresenceService>();
                app.Get<IUserSettingsDataRepository>().SetNotifiedPresenceSharingForGamer("Viewer");
                presence.BroadcastVideoPresence(SampleSettings.Movie());
                presence.BroadcastVideoPresence(SampleSettings.Episode());
                AnswerNext(app, "VideoSharing", 0);
                AnswerNext(app, "VideoSharing", 0);
                object status = null;
                Assert.True(app.RunUntil(() => Gamer.SignedInGamers[0].Presence.Properties.TryGetValue("PRESENCESTATUS", out status) && "Watching Sample Series Title".Equals(status)));
            }
        }

        [Fact]
        public void SocialPostsLinkEachKindOfModelOrExplainWhyNot()
        {
            using (RunningApp app = new RunningApp("Sample", null, "Poster"))
            {
                var invoker = app.Get<ISocialNetworkPostInvoker>();
                // Posting before social network access is granted is expected to throw, and the
                // access check is expected to follow the gamer's privilege.
                Assert.Throws<InvalidOperationException>(() => invoker.PostToFacebook(SampleSettings.Movie(), EventArgs.Empty));
                Assert.False(invoker.AllowSocialNetworkAccess());
                Gamer.SignedInGamers.Single().Privileges.AllowSocialNetworkAccess = true;
                Assert.True(invoker.AllowSocialNetworkAccess());

                List<SocialNetworkLinkPost> posts = new List<SocialNetworkLinkPost>();
                SocialNetworkLinkPost.Posted += (s, e) => posts.Add((SocialNetworkLinkPost)s);
                // Player index zero names the signed-in gamer who posts.
                var byPad = new InputModalityRoutedEventArgs { UserInformation = new UserInformation { PlayerIndex = 0 } };
                SampleLiveProgramModel live = new SampleLiveProgramModel { Title = "Nova Live", Thumbnail = SampleSettings.StandardThumbnail };
                // One post per model kind is expected: episode, movie, series, live program and
                // cast member, in that order.
                invoker.PostToFacebook(SampleSettings.Episode(), byPad);
                invoker.PostToFacebook(SampleSettings.Movie(), byPad);
                invoker.PostToFacebook(SampleSettings.Series(), byPad);
                invoker.PostToFacebook(live, byPad);
                SampleCastAndCrewmemberModel cast = SampleSettings.CastAndCrewmember();
                cast.Thumbnail = SampleSettings.StandardThumbnail;
                invoker.PostToFacebook(cast, byPad);
                Assert.True(app.RunUntil(() => posts.Count == 5));
                // Each kind is expected to get its own link shape: episodes carry season and
                // episode numbers, and the live program's title appears upper-cased.
                Assert.Equal(
                    new[]
                    {
                        "http://www.bing.com/tv/episodes?q=sample+series+title&seasonnumber=1&episodenumber=1",
                        "http://www.bing.com/movies/search/overview?q=sample+movie+title",
                        "http://www.bing.com/tv/overview?q=sample+series+title",
                        "http://www.bing.com/search?q=NOVA+LIVE",
                    },
                    posts.Take(4).Select(p => p.TitleUri.OriginalString));
                // The cast member post is expected to link to an image search, so only its start
                // is checked.
                Assert.StartsWith("http://www.bing.com/images/search?q=", posts[4].TitleUri.OriginalString);
                var links = app.Get<ISocialLinkProvider>();
                SampleMovieModel odd = SampleSettings.Movie();
                odd.Title = "Fast & Furious #7+";
                // Titles are expected to be lower-cased and escaped, with spaces as plus signs:
                // here the ampersand becomes %26, the hash %23 and the plus %2B.
                Assert.Equal("http://www.bing.com/movies/search/overview?q=fast+%26+furious+%237%2B", links.GetProgramUri(odd).OriginalString);
                SampleEpisodeModel oddEpisode = SampleSettings.Episode();
                oddEpisode.SeriesName = "Law & Order";
                Assert.Equal("http://www.bing.com/tv/episodes?q=law+%26+order&seasonnumber=1&episodenumber=1", links.GetEpisodeUri(oddEpisode).OriginalString);
                // Captions are expected to differ by kind: an episode, a movie and a series.
                Assert.Equal(new[] { "I'm watching an episode of Sample Episode Title", "I'm watching Sample Movie Title", "I'm watching the series Sample Series Title" }, posts.Take(3).Select(p => p.PictureCaption));
                // The preview is expected to hold 64 by 64 pixels, 4096 values, and the post to
                // name the posting gamer.
                Assert.Equal(64 * 64, posts[0].PreviewPixels.Length);
                Assert.Equal("Poster", posts[0].PostedBy.Gamertag);

                // Player index 254 is expected to lead to the sign-in dialog instead of a post; it
                // is answered with null.
                invoker.PostToFacebook(SampleSettings.Movie(), new InputModalityRoutedEventArgs { UserInformation = new UserInformation { PlayerIndex = 254 } });
                Assert.True(app.RunUntil(() => Guide.Dialogs.Any()));
                Assert.Equal("SignIn", Guide.Dialogs.Single().Kind);
                Guide.Dialogs.Single().Answer(null);

                // With access withdrawn, posting is expected to show a refusal dialog and add no
                // post, so the count stays at five.
                Gamer.SignedInGamers.Single().Privileges.AllowSocialNetworkAccess = false;
                invoker.PostToFacebook(SampleSettings.Movie(), byPad);
                Assert.True(app.RunUntil(() => Guide.Dialogs.Any()));
                Assert.Equal("Posting not allowed", Guide.Dialogs.Single().Title);
                Assert.Equal(5, posts.Count);
            }
        }

        [Fact]
        public void EmergencyAlertsArePolledAndEachIsBroadcastOnce()
        {
            using (RunningApp app = new RunningApp())
            {
                List<EasRecievedMessage> alerts = new List<EasRecievedMessage>();
                Messenger.Default.Register<EasRecievedMessage>(this, alerts.Add);
                // The short poll interval lets several polls run while the app is pumped for a
                // further span of 0.3, yet exactly one alert is expected.
                Messenger.Default.Send(new EasInitializedMessage { PollInterval = TimeSpan.FromMilliseconds(20) });
                Assert.True(app.RunUntil(() => alerts.Count == 1));
                app.RunUntil(() => false, 0.3);
                Assert.Single(alerts);
                Assert.StartsWith("Sample emergency alert", alerts[0].Message);
                Assert.False(alerts[0].IsExpired());
                // The alert is expected to be unexpired, with an expiration time no later than the
                // provider's alert length, and to be the same object the service keeps as the last
                // broadcast.
                Assert.True(alerts[0].ExpirationTime <= SampleEasDataProvider.AlertLength);
                Assert.Same(alerts[0], app.Get<IEasService>().LastBroadcastedMessage);
            }
        }

        [Fact]
        public void ProgrammeStartingOnTheWatchedChannelIsAnnounced()
        {
            using (RunningApp app = new RunningApp())
            {
                var checker = app.Get<ILiveProgramStartingChecker>();
                List<string> started = new List<string>();
                checker.ProgramStarting += (s, e) => started.Add(e.Program.Title);
                // Channel index 99 is set first and then 3; the first announcement is expected to
                // be the program on channel 3.
                checker.SetChannelIndex(99);
                checker.SetChannelIndex(3);
                Assert.True(app.RunUntil(() => started.Count == 1));
                Assert.Equal("Nova", started[0]);
                // Clearing the checker at the end is not asserted on.
                checker.Clear();
            }
        }

        [Fact]
        public void FeaturedVideosArePreCachedOnceTheUserIsAuthenticated()
        {
            using (RunningApp app = new RunningApp("Cms", null, "Cached"))
            {
                // After authentication the app is pumped for a further span of 1 so the featured
                // videos can be cached.
                Assert.True(app.RunUntil(() => app.Get<IAuthenticatedUserRepository>().AuthenticatedUser != null));
                app.RunUntil(() => false, 1);
                bool answeredAtOnce = false;
                // The result is checked right after the call, with no pumping, so it holds only
                // when the callback runs at once with a non-empty list.
                app.Get<IVideosDataProvider>().GetFeaturedVideos(list => answeredAtOnce = list.Count > 0);
                Assert.True(answeredAtOnce);
            }
        }

        /// <summary>
        /// Waits for a Guide dialog, expects exactly one and of the given kind, then answers it
        /// with the given button; the kind also appears in the failure message.
        /// </summary>
        private static void AnswerNext(RunningApp app, string kind, int button)
        {
            Assert.True(app.RunUntil(() => Guide.Dialogs.Any()), "no " + kind);
            GuideDialog dialog = Guide.Dialogs.Single();
            Assert.Equal(kind, dialog.Kind);
            dialog.Answer(button);
        }
    }
}
