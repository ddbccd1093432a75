using GalaSoft.MvvmLight.Messaging;
using Microsoft.Xbox.Controls;
using Microsoft.Xbox.Samples.Video.Common.InversionOfControl;
using Microsoft.Xbox.Samples.Video.Common.Resources;
using Microsoft.Xbox.Samples.Video.Services.Messages;
using Microsoft.Xbox.Samples.Video.Services.Navigation;
using Microsoft.Xbox.Samples.Video.Services.Sound;
using System;
using System.Windows;
using Ninject;

namespace Microsoft.Xbox.Samples.Video.Services.Legend
{
    /// <summary>
    /// This service is for determining what actions should be taken by custom user interaction. At this point going only for Xbox.
    /// </summary>
    public class LegendService : IAppService, ILegendService
    {
        /// <summary>
        /// holds the action to take when B is pressed
        /// </summary>
        private Action gamePadActionB;
        
        /// <summary>
        /// holds the action to take when X is pressed
        /// </summary>
        private Action gamePadActionX;

        /// <summary>
        /// holds the action to take when Y is pressed
        /// </summary>
        private Action gamePadActionY;

        /// <summary>
        /// Represents the sound service
        /// </summary>
        [Inject]
        public ISoundService SoundService { get; set; }

        public void StartService()
        {              
            // Legend setup waits until the application frame exists, because the legend is
            // attached to the frame as the root visual.
            Messenger.Default.Register<XboxApplicationFrameLoadedMessage>(
                this, XboxApplicationFrameLoadedMessageHandler);
        }

        public void StopService()
        {
            Messenger.Default.Unregister<XboxApplicationFrameLoadedMessage>(
                this, XboxApplicationFrameLoadedMessageHandler);

            Messenger.Default.Unregister<NavigatedMessage>(
                this, this.OnNavigatedMessage);
        }
               
        /// <summary>
        /// Executes when XboxApplicationFrame is loaded.
        /// </summary>
        /// <param name="message">XboxApplicationFrameLoaded message.</param>
        private void XboxApplicationFrameLoadedMessageHandler(XboxApplicationFrameLoadedMessage message)
        {            
            if (RootVisual != null)
            {
                // The frame has already loaded when this message comes, so the gamepad handler is
                // attached now.
                this.OnLoaded(RootVisual, null);

                Xbox.Controls.Legend.SetAButtonText(RootVisual, Localization.GetByLocalizationKey("LegendDefaultA"));
                // B, and Back, default to going back until a navigation message changes the
                // legend.
                this.gamePadActionB = this.SendGoBackMessage;

                // Unregistering first keeps the navigation handler registered once, even if the
                // frame-loaded message arrives more than once.
                Messenger.Default.Unregister<NavigatedMessage>(this, this.OnNavigatedMessage);
                Messenger.Default.Register<NavigatedMessage>(this, this.OnNavigatedMessage);                
            }
        }

        /// <summary>
        /// Holds the root visual if it is an XboxApplicationFrame.
        /// </summary>
        private static XboxApplicationFrame RootVisual
        {
            // This is null whenever the root visual is not an XboxApplicationFrame, so callers
            // check it first.
            get { return Application.Current.RootVisual as XboxApplicationFrame; }
        }

        /// <summary>
        /// Executes when RootVisual is loaded.
        /// </summary>
        /// <param name="sender">RootVisual/XboxApplicationFrame</param>
        /// <param name="e">RoutedEventArgs</param>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            if (RootVisual != null)
            {
                // Removed first, so a repeated frame load leaves the gamepad handler attached once.
                RootVisual.GamePadButtonDown -= this.GamePadButtonDown;
                RootVisual.GamePadButtonDown += this.GamePadButtonDown;
            }
        }

        /// <summary>
        /// Executes when a gamepad button is down.
        /// </summary>
        /// <param name="sender">RootVisual/XboxApplicationFrame</param>
        /// <param name="e">GamePadButtonEventArgs</param>
        private void GamePadButtonDown(object sender, GamePadButtonEventArgs e)
        {
            switch (e.Button)
            {
                // B and Back share one action. No navigation type changes it after frame load, so
                // both keep going back.
                case GamePadButton.B:
                case GamePadButton.Back:
                    if (this.gamePadActionB != null)
                    {                      
                        this.gamePadActionB();
                    }

                    break;
                case GamePadButton.X:
                    if (this.gamePadActionX != null)
                    {
                      this.gamePadActionX();
                    }

                    break;
                case GamePadButton.Y:
                    if (this.gamePadActionY != null)
                    {
                        // A null action means the button has no effect on the current page.
                        this.gamePadActionY.Invoke();
                    }

                    break;
                default: break;
            }
        }

        /// <summary>
        /// Executes when the application navigates to a new page.
        /// </summary>
        /// <param name="message">Navigated message.</param>
        private void OnNavigatedMessage(NavigatedMessage message)
        {
            // Messages without a navigation item leave the current legend and actions unchanged.
            if (message != null && message.RefAppNavigationItem != null)
            {
                IRefAppNavigationItem navigationItem = message.RefAppNavigationItem;

                switch (navigationItem.LegendType)
                {
                    case NavigationItemType.Home:
                        // On the home page B is labelled "exit", but gamePadActionB is not changed
                        // here, so it still runs the go-back action.
                        Xbox.Controls.Legend.SetBButtonText(RootVisual, Localization.GetByLocalizationKey("LegendExit"));
                        Xbox.Controls.Legend.SetXButtonText(RootVisual, string.Empty);
                        this.gamePadActionX = null;
                        Xbox.Controls.Legend.SetYButtonText(RootVisual, string.Empty);
                        this.gamePadActionY = null;
                        break;
                    // Search leaves the Y button text as it was and only clears the Y action.
                    case NavigationItemType.Search:
                        Xbox.Controls.Legend.SetBButtonText(RootVisual, Localization.GetByLocalizationKey("LegendBack"));
                        Xbox.Controls.Legend.SetXButtonText(RootVisual, Localization.GetByLocalizationKey("LegendAppHome"));
                        this.gamePadActionX = SendGoAppHomeMessage;
                        this.gamePadActionY = null;
                        break;
                    ////This is the CP login page, need legend to be the same for every login selected
                    case NavigationItemType.Endpoint:
                    // The B label depends on the item's back action, while X and Y are cleared for
                    // every endpoint and modal dialog.
                    case NavigationItemType.ModalDialog:
                        ////These are navigation items that will let you exit the app when pressing B. If not, it's back for the rest.
                        if (navigationItem.BackActionValue == BackAction.ExitApp)
                        {
                            Xbox.Controls.Legend.SetBButtonText(
                                RootVisual,
                                Localization.GetByLocalizationKey("LegendExit"));
                        }
                        else
                        {
                            Xbox.Controls.Legend.SetBButtonText(
                               RootVisual, 
                               Localization.GetByLocalizationKey("LegendBack"));
                        }

                        Xbox.Controls.Legend.SetXButtonText(RootVisual, string.Empty);
                        this.gamePadActionX = null;
                        Xbox.Controls.Legend.SetYButtonText(RootVisual, string.Empty);
                        this.gamePadActionY = null;
                        break;
                    default:
                        // Every other page gets back on B and app home on X, with Y cleared.
                        Xbox.Controls.Legend.SetBButtonText(RootVisual, Localization.GetByLocalizationKey("LegendBack"));
                        Xbox.Controls.Legend.SetXButtonText(RootVisual, Localization.GetByLocalizationKey("LegendAppHome"));
                        this.gamePadActionX = SendGoAppHomeMessage;
                        Xbox.Controls.Legend.SetYButtonText(RootVisual, string.Empty);
                        this.gamePadActionY = null;
                        break;
                }
            }
        }

        /// <summary>
        /// Sets the action for the A button to take when pressed
        /// </summary>
        /// <param name="frameworkElement">The associated <see cref="FrameworkElement "/>/></param>
        /// <param name="legendTextLocalizationKey">Indicates the text to be displayed next to the A button.</param>        
        public void SetAButtonTextLocalizationKey(FrameworkElement frameworkElement, string legendTextLocalizationKey)
        {
            // The A label goes on the given element, not on the root frame.
            Xbox.Controls.Legend.SetAButtonText(
                frameworkElement,
                Localization.GetByLocalizationKey(legendTextLocalizationKey));
        }

        /// <summary>
        /// Sends a message to go to the VOD app landing page.
        /// </summary>
        private static void SendGoAppHomeMessage()
        {            
            Messenger.Default.Send<NavigateToMessage>(
                new NavigateToMessage(Pages.VodLandingPage));
        }

        /// <summary>
        /// Sends a message to close the search page/go back a page.
        /// </summary>
        private static void SendCloseSearchMessage()
        {            
            Messenger.Default.Send<NavigateBackMessage>(new NavigateBackMessage());
        }

        /// <summary>
        /// Sends a message to go to the search page.
        /// </summary>
        private static void SendGoToSearchMessage()
        {             
            Messenger.Default.Send<NavigateToMessage>(new NavigateToMessage(Pages.SearchPage, string.Empty));             
        }

        /// <summary>
        /// Sends a message to go to the Xbox Live TV page.
        /// </summary>
        private static void SendGoLiveTv()
        {
            var signedInGamerProvider = IoC.Get<Microsoft.Xbox.Samples.Video.Services.SignedInGamers.SignedInGamersProvider>();
            // Without premium video access, the user is sent to the upsell page instead of the
            // live player.
            if (!signedInGamerProvider.SignedInGamersHavePremiumVideoAccess())
            {
                Messenger.Default.Send<NavigateToMessage>(new NavigateToMessage(Pages.GoldUpsellPage, string.Empty));
            }
            else
            {
                Messenger.Default.Send<NavigateToMessage>(new NavigateToMessage(Pages.LivePlayerPage, string.Empty));
            }
        }

        /// <summary>
        /// Sends a message to navigate back to the last page visited.
        /// </summary>
        private void SendGoBackMessage()
        {
            // Going back works even without a sound service. Only the sound is skipped.
            if (this.SoundService != null)
            {
                this.SoundService.PlayNavigateBackSound();
            }

            Messenger.Default.Send<NavigateBackMessage>(new NavigateBackMessage());
        }
    }
}
