using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Navigation;
using GalaSoft.MvvmLight.Messaging;
using Microsoft.Xbox.Controls;
using Microsoft.Xbox.Samples.Video.Common.Exceptions;
using Microsoft.Xbox.Samples.Video.Services.Messages;
using Microsoft.Xbox.Samples.Video.Services.Sound;
using Ninject;

namespace Microsoft.Xbox.Samples.Video.Services.Navigation
{
    /// <summary>
    /// Routes navigation requests, passing per-navigation data through a GUID in the query string,
    /// and turns a back press with no history into a confirmed exit.
    /// </summary>
    public class NavigationService : IAppService, INavigationService
    {
        /// <summary>
        /// The query string parameter for passing navigation state.
        /// </summary>
        private const string StateQueryStringParamName = "_state";

        /// <summary>
        /// Gets or sets the sound service.
        /// </summary>
        [Inject]
        public ISoundService SoundService { get; set; }

        #region IAppService Members

        public void StartService()
        {
            // Each handler is registered with receiveDerivedMessagesToo set to true, so subclasses
            // of these message types reach the same handler; StopService removes the same five
            // registrations.
            MessengerInstance.Register<NavigateToMessage>(this, true, OnNavigateToMessage);
            MessengerInstance.Register<ApplicationStartupMessage>(this, true, OnApplicationStartupMessage);
            MessengerInstance.Register<NavigateBackMessage>(this, true, OnNavigateBackMessage);
            MessengerInstance.Register<ApplicationShutdownMessage>(this, true, OnApplicationShutdownMessage);
            MessengerInstance.Register<NavigateToErrorMessage>(this, true, OnNavigateToErrorMessage);
        }

        /// <summary>
        /// Handler for <see cref="NavigateToMessage"/> messages.
        /// </summary>
        ///
        /// <param name="msg">Message with navigation information.</param>
        private void OnNavigateToMessage(NavigateToMessage msg)
        {
            // Work is marshalled onto the UI dispatcher because navigation must happen on the UI
            // thread, whichever thread sent the message.
            Deployment.Current.Dispatcher.BeginInvoke(() =>
                {
                    // The root visual is only non-null when Application.Current.RootVisual is an
                    // XboxApplicationFrame; the exception is thrown inside the dispatched
                    // callback, not to the sender.
                    if (RootVisual == null)
                    {
                        throw new NotSupportedException("Application Root Visual must be a View Box for Navigation Service to work");
                    }

                    // If there is post-navigation data, stash it away by a random ID and replace with an ID     
                    // parameter in the query string.
                    Guid dataId = Guid.NewGuid();
                    if (msg.Data != null)
                    {
                        // Redraws the GUID until it is unused, so Add below never throws on a
                        // duplicate key.
                        while (this.postNavigationState.ContainsKey(dataId))
                        {
                            dataId = Guid.NewGuid();
                        }

                        // Entries are never removed, so the map grows by one for every navigation
                        // that carries data.
                        this.postNavigationState.Add(dataId, msg.Data);
                    }

                    // Without data the page URI is used unchanged, with no state parameter added.
                    if (msg.Data == null)
                    {
                        Navigate(msg.PageSourceUri);
                        return;
                    }

                    // For example "/Pages/Detail.xaml" becomes "/Pages/Detail.xaml?_state=<guid>";
                    // the source URI is assumed to have no query string of its own, or a second
                    // "?" would be appended.
                    Uri uri = new Uri(
                        string.Format(
                            CultureInfo.InvariantCulture,
                            "{0}?{1}={2}",
                            msg.PageSourceUri.OriginalString,
                            NavigationService.StateQueryStringParamName,
                            dataId),
                        UriKind.Relative);

                    this.Navigate(uri);
                });
        }

        /// <summary>
        /// Called when navigation has completed successfully.
        /// Sends the <see cref="NavigatedMessage"/> with the current page as <see cref="IRefAppNavigationItem"/>.
        /// </summary>
        ///
        /// <param name="sender">The sender.</param>
        /// <param name="e">See <see cref="NavigationEventArgs"/>.</param>
        private void OnNavigated(object sender, NavigationEventArgs e)
        {
            // Content that does not implement IRefAppNavigationItem is sent as null in the
            // NavigatedMessage.
            var rootFrame = RootVisual.Content as IRefAppNavigationItem;
            GalaSoft.MvvmLight.Messaging.Messenger.Default.Send<NavigatedMessage>(new NavigatedMessage(rootFrame));
        }

        /// <summary>
        /// Gets the post navigation data applicable for a given navigation operation.
        /// </summary>
        /// <param name="navigationContext">The navigation context, gotten from the page.</param>
        /// <returns>Post navigation data.</returns>
        public object GetPostNavigationData(NavigationContext navigationContext)
        {
            if (navigationContext.QueryString.ContainsKey(NavigationService.StateQueryStringParamName))
            {
                // The GUID must parse and be in the map, or this throws; a state parameter is only
                // expected when it was written by OnNavigateToMessage in this same instance.
                return this.postNavigationState[new Guid(navigationContext.QueryString[NavigationService.StateQueryStringParamName])];
            }

            return null;
        }

        /// <summary>
        /// Handler for <see cref="NavigateBackMessage"/> message.
        /// </summary>
        /// <param name="msg">Message with navigation information.</param>
        private void OnNavigateBackMessage(NavigateBackMessage msg)
        {
            // With no back history the back press asks to confirm the exit instead of navigating.
            if (RootVisual.CanGoBack)
            {
                GoBack();
            }
            else
            {
                ConfirmApplicationShutdown();
            }
        }

        /// <summary>
        /// Handles the back navigation request, honouring the current page's override action and back action.
        /// </summary>
        private void GoBack()
        {
            var rootFrame = RootVisual.Content as IRefAppNavigationItem;
            if (rootFrame != null)
            {
                // A page-level override replaces all other back handling, including the ExitApp
                // and NavigateHome actions.
                if (rootFrame.NavigateBackOverrideAction != null)
                {
                    rootFrame.NavigateBackOverrideAction();
                    return;
                }

                if (rootFrame.BackActionValue == BackAction.ExitApp)
                {
                    ConfirmApplicationShutdown();
                    return;
                }

                if (rootFrame.BackActionValue == BackAction.NavigateHome)
                {
                    // The deep-link cancel is sent before the home navigation so listeners can
                    // drop deep-link state first.
                    MessengerInstance.Send(new DeepLinkCanceledMessage());
                    MessengerInstance.Send(new NavigateToMessage(Pages.VodLandingPage));
                    return;
                }
            }

            // NavigatingMessage is sent before the frame moves, matching Navigate below, so
            // listeners see it ahead of the page change.
            MessengerInstance.Send(new NavigatingMessage());
            RootVisual.GoBack();
        }

        /// <summary>
        /// Handler for <see cref="ApplicationShutdownMessage"/> message; shuts the application down.
        /// </summary>
        private void OnApplicationShutdownMessage(ApplicationShutdownMessage navigateHomeMessage)
        {
            PerformApplicationShutdown();
        }

        /// <summary>
        /// Handles the back key request to quit by navigating to the confirm close page.
        /// </summary>
        private void ConfirmApplicationShutdown()
        {
            Navigate(Pages.ConfirmExitPage);
        }

        /// <summary>
        /// Quits the application either immediately or after sound is played.
        /// </summary>
        private void PerformApplicationShutdown()
        {
            // When a sound service is injected, shutdown waits for the back sound to finish;
            // without it the app quits at once.
            if (this.SoundService != null)
            {
                this.SoundService.PlayNavigateBackSound(
                    () =>
                    {
                        Application.Current.Shutdown();
                    });
            }
            else
            {
                Application.Current.Shutdown();
            }
        }

        /// <summary>
        /// Gets the root frame (the root visual of the app).
        /// </summary>
        private XboxApplicationFrame RootVisual
        {
            get
            {
                return Application.Current.RootVisual as XboxApplicationFrame;
            }
        }

        public IMessenger MessengerInstance
        {
            get { return GalaSoft.MvvmLight.Messaging.Messenger.Default; }
        }

        /// <summary>
        /// Tears down the service.
        /// </summary>
        public void StopService()
        {
            MessengerInstance.Unregister<NavigateToMessage>(this, OnNavigateToMessage);
            MessengerInstance.Unregister<ApplicationStartupMessage>(this, OnApplicationStartupMessage);
            MessengerInstance.Unregister<NavigateBackMessage>(this, OnNavigateBackMessage);
            MessengerInstance.Unregister<ApplicationShutdownMessage>(this, OnApplicationShutdownMessage);
            MessengerInstance.Unregister<NavigateToErrorMessage>(this, OnNavigateToErrorMessage);
        }
        #endregion

        /// <summary>
        /// The Navigated hook is attached at startup because the root visual may not exist when the
        /// service starts; it is never detached.
        /// </summary>
        private void OnApplicationStartupMessage(ApplicationStartupMessage msg)
        {
            RootVisual.Navigated += OnNavigated;
        }

        #region Private definition

        /// <summary>
        /// The error data goes through the usual query-string state mechanism, so the error page
        /// reads it via GetPostNavigationData.
        /// </summary>
        private void OnNavigateToErrorMessage(NavigateToErrorMessage msg)
        {
            OnNavigateToMessage(new NavigateToMessage(Pages.ErrorPromptPage, msg.Data));
        }

        private void Navigate(Uri source)
        {
            MessengerInstance.Send(new NavigatingMessage());
            RootVisual.Navigate(source);
        }

        #endregion Private definition

        /// <summary>
        /// The map between navigation identification and associate post navigation data object.
        /// </summary>
        private Dictionary<Guid, object> postNavigationState = new Dictionary<Guid, object>();
    }
}
