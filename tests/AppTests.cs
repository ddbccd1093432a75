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
            using (RunningApp app = new RunningApp())
            {
                ErrorData data = new ErrorData { Title = "data" };
                Messenger.Default.Send(new NavigateToMessage(TestPage.Saying(BackAction.NavigateBack), data));
                Assert.True(app.RunUntil(() => app.Pages.Count == 1));
                Uri shown = app.Frame.CurrentSource;
                Assert.StartsWith(TestPage.Address.OriginalString + "?_state=", shown.OriginalString);
                var navigation = app.Get<INavigationService>();
                Assert.Same(data, navigation.GetPostNavigationData(new NavigationContext(shown)));
                Assert.Null(navigation.GetPostNavigationData(new NavigationContext(TestPage.Address)));

                bool overridden = false;
                Messenger.Default.Send(new NavigateToMessage(TestPage.Saying(BackAction.NavigateBack, backOverride: () => overridden = true)));
                Assert.True(app.RunUntil(() => app.Pages.Count == 2));
                Uri second = app.Frame.CurrentSource;
                Messenger.Default.Send(new NavigateBackMessage());
                Assert.True(app.RunUntil(() => overridden));

                Messenger.Default.Send(new NavigateToMessage(TestPage.Saying(BackAction.NavigateBack)));
                Assert.True(app.RunUntil(() => app.Pages.Count == 3));
                Messenger.Default.Send(new NavigateBackMessage());
                Assert.True(app.RunUntil(() => app.Pages.Count == 4));
                Assert.Equal(second, app.Frame.CurrentSource);

                Messenger.Default.Send(new NavigateToMessage(TestPage.Saying(BackAction.ExitApp)));
                Assert.True(app.RunUntil(() => app.Pages.Count == 5));
                Messenger.Default.Send(new NavigateBackMessage());
                Assert.True(app.RunUntilShown(Pages.ConfirmExitPage));

                bool canceled = false;
                Messenger.Default.Register<DeepLinkCanceledMessage>(this, m => canceled = true);
                Messenger.Default.Send(new NavigateToMessage(TestPage.Saying(BackAction.NavigateHome)));
                Assert.True(app.RunUntil(() => app.Pages.Count == 7));
                Messenger.Default.Send(new NavigateBackMessage());
                Assert.True(app.RunUntilShown(Pages.VodLandingPage));
                Assert.True(canceled);

                Messenger.Default.Send(new NavigateToErrorMessage(data));
                Assert.True(app.RunUntilShown(Pages.ErrorPromptPage));
                Assert.Same(data, navigation.GetPostNavigationData(new NavigationContext(app.Frame.CurrentSource)));
            }

            using (RunningApp app = new RunningApp())
            {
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
                Assert.Equal(new[] { "Select", null, null, null }, Legend.GetButtonTexts(app.Frame));
                Messenger.Default.Send(new NavigateToMessage(TestPage.Saying(BackAction.NavigateBack, NavigationItemType.Home)));
                Assert.True(app.RunUntil(() => Legend.GetButtonTexts(app.Frame)[1] == "Exit"));
                Assert.Equal(string.Empty, Legend.GetButtonTexts(app.Frame)[2]);
                app.Frame.PressButton(GamePadButton.X);

                Messenger.Default.Send(new NavigateToMessage(TestPage.Saying(BackAction.ExitApp, NavigationItemType.ModalDialog)));
                Assert.True(app.RunUntil(() => app.Pages.Count == 2));
                Assert.Equal(new[] { "Select", "Exit", string.Empty, string.Empty }, Legend.GetButtonTexts(app.Frame));

                Messenger.Default.Send(new NavigateToMessage(TestPage.Saying(BackAction.NavigateBack)));
                Assert.True(app.RunUntil(() => app.Pages.Count == 3));
                Assert.Equal(new[] { "Select", "Back", "App home", string.Empty }, Legend.GetButtonTexts(app.Frame));
                app.Frame.PressButton(GamePadButton.X);
                Assert.True(app.RunUntilShown(Pages.VodLandingPage));

                int sounds = 0;
                SoundEffect.Played += (s, e) => sounds++;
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
                Assert.False(VuiBar.Current.Hear("Go home"));
                Messenger.Default.Send(new NavigateToMessage(TestPage.Saying(BackAction.NavigateBack)));
                Assert.True(app.RunUntil(() => app.Pages.Count == 1));
                Assert.True(VuiBar.Current.Hear("go home"));
                Assert.True(app.RunUntilShown(Pages.VodLandingPage));
                Messenger.Default.Send(new NavigateToMessage(TestPage.Saying(BackAction.NavigateBack, NavigationItemType.Endpoint)));
                Assert.True(app.RunUntil(() => app.Pages.Count == 3));
                Assert.True(VuiBar.Current.Hear("Go back"));
                Assert.True(app.RunUntilShown(Pages.VodLandingPage));

                Messenger.Default.Send(new NavigateToMessage(TestPage.Saying(BackAction.ExitApp, NavigationItemType.ModalDialog)));
                Assert.True(app.RunUntil(() => app.Pages.Count == 5));
                Assert.False(VuiBar.Current.Hear("Go back"));

                int played = 0;
                var view = app.Get<IVuiViewService>();
                view.AddAllCustomVuiCommands(new List<KeyValuePair<string, ICommand>> { new KeyValuePair<string, ICommand>("Play", new RelayCommand(() => played++)) });
                Assert.True(VuiBar.Current.Hear("play"));
                Assert.False(VuiBar.Current.Hear("pause"));
                view.AddCustomVuiBarCommandAt(0, true);
                Assert.Contains("Play", VuiBar.Current.PrimaryCommands.Select(c => c.DisplayText));
                view.RemoveAllCustomVuiCommands();
                Assert.False(VuiBar.Current.Hear("play"));
                Assert.Equal(1, played);
            }
        }

        [Fact]
        public void KinectReadinessFollowsTheSensor()
        {
            using (RunningApp app = new RunningApp())
            {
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
                sounds.SetBackSound(back);
                Assert.Equal(Sounds.DefaultButtonBackUri, Sounds.GetButtonClickUri(back));
                sounds.SetExitButtonSound(back);
                Assert.Null(Sounds.GetButtonClickUri(back));
                sounds.SetBackSound(null);

                bool done = false;
                DateTime start = DateTime.UtcNow;
                sounds.PlayNavigateBackSound(() => done = true);
                Assert.True(app.RunUntil(() => done));
                Assert.True(DateTime.UtcNow - start >= TimeSpan.FromMilliseconds(200));
            }
        }

        [Fact]
        public void SignedInGamersTheirOwnerPrivilegesAndGoldUpsell()
        {
            using (RunningApp app = new RunningApp("Sample", null, "Alice"))
            {
                var gamers = app.Get<ISignedInGamersProvider>();
                List<string> signedIn = new List<string>();
                Messenger.Default.Register<XboxLiveUserSignedInMessage>(this, m => signedIn.Add(m.GamerTag));
                SignedInGamer.SignIn("Bob", true);
                Assert.Equal(new[] { "Bob" }, signedIn);
                Assert.Equal(new[] { "Alice", "Bob" }, gamers.SignedInGamers.Select(g => g.Gamertag));
                Assert.Null(gamers.GetSignedInGamer("Carol"));
                Assert.True(app.RunUntil(() => app.Get<IAuthenticatedUserRepository>().AuthenticatedUser != null));
                Assert.Equal("Alice", gamers.ApplicationOwnerUser.Gamertag);
                Assert.True(gamers.SignedInGamersHaveXboxLiveAccess());

                Assert.False(gamers.SignedInGamersHavePremiumVideoAccess());
                Assert.False(gamers.SignedInGamersHavePurchasingEnabled());
                gamers.ShowUpsell();
                Assert.Equal("Upsell", Guide.Dialogs.Single().Kind);
                Guide.Dialogs.Single().Answer(0);
                Assert.False(gamers.SignedInGamersHavePremiumVideoAccess());
                Gamer.SignedInGamers.Last().Privileges.AllowPremiumVideo = true;
                Assert.True(gamers.SignedInGamersHavePremiumVideoAccess());
                Assert.False(gamers.AllowUnsafeProgramming());

                string signedOut = null;
                Messenger.Default.Register<XboxLiveUserSignedOutMessage>(this, m => signedOut = m.GamerTag);
                SignedInGamer.SignOut("Bob");
                Assert.Equal("Bob", signedOut);
            }
        }
    }
}
