/*
 * Sets up the app-wide voice commands on the VuiBar. StartService only subscribes to the
 * frame-loaded message; each time that message arrives, the service resubscribes to
 * NavigatedMessage, hooks the shared GoBack command, builds the search and home commands into one
 * grammar, loads that grammar and starts recognition. After every navigation, OnNavigatedMessage
 * takes the previous page's commands off the bar's primary commands and adds a set picked by the
 * new page's legend type. StopService stops recognition and drops both subscriptions.
 */
using System.Collections.Generic;
using System.Windows;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Microsoft.Xbox.Controls;
using Microsoft.Xbox.Samples.Video.Common.InversionOfControl;
using Microsoft.Xbox.Samples.Video.Common.Resources;
using Microsoft.Xbox.Samples.Video.Services.Messages;
using Microsoft.Xbox.Samples.Video.Services.Navigation;
using Ninject;

namespace Microsoft.Xbox.Samples.Video.Services.VuiApp
{
    public class GlobalVuiAppService : IAppService
    {
        private VuiCommand homeCommand;
        
        /// <summary>
        /// Commands this service put on the bar for the current page, kept so the next navigation
        /// removes exactly those and no others.
        /// </summary>
        private readonly List<VuiCommand> activeCommands = new List<VuiCommand>();
        
        /// <summary>
        /// One grammar for the service's lifetime; each frame load adds the search and home phrases
        /// to this same instance before loading it.
        /// </summary>
        private readonly VuiGrammar serviceGrammar = new VuiGrammar();
        /// <summary>
        /// Null until the first frame load, which also registers the navigation handler that reads
        /// it.
        /// </summary>
        public VuiCommand HomeCommand 
        {
            get
            {
                return this.homeCommand;
            }

            private set
            {
                this.homeCommand = value;
            }
        }

        private VuiCommand searchCommand;
        /// <summary>
        /// OnNavigatedMessage never places this on the bar; it is only exposed through this getter.
        /// </summary>
        public VuiCommand SearchCommand 
        {
            get
            {
                return this.searchCommand;
            }

            private set
            {
                this.searchCommand = value;
            }
        }

        public void StartService()
        {
            // Navigation handling and voice commands wait until the frame-loaded message arrives.
            Messenger.Default.Register<XboxApplicationFrameLoadedMessage>(this, OnXboxApplicationFrameLoaded);
        }

        public void StopService()
        {
            VuiBar.Current.StopRecognition();
            Messenger.Default.Unregister<XboxApplicationFrameLoadedMessage>(this, OnXboxApplicationFrameLoaded);
            // Commands already added to the bar's primary commands are not removed here.
            Messenger.Default.Unregister<NavigatedMessage>(this, OnNavigatedMessage);
        }

        private void OnXboxApplicationFrameLoaded(XboxApplicationFrameLoadedMessage msg)
        {
            // Unregistering first keeps one subscription, so a repeated frame load doesn't handle
            // each navigation twice.
            Messenger.Default.Unregister<NavigatedMessage>(this, OnNavigatedMessage);
            Messenger.Default.Register<NavigatedMessage>(this, OnNavigatedMessage);

            // The GoBack handler is removed before it is added, so a repeated load still sends
            // NavigateBackMessage once.
            this.InitializeGoBackCommand();
            this.InitializeSearchCommand(this.serviceGrammar);
            this.InitializeGoHomeCommand(this.serviceGrammar);
            
            // The phrases are added before this call, so they are part of the grammar that
            // recognition starts with.
            VuiBar.Current.LoadGrammar(this.serviceGrammar);
            VuiBar.Current.StartRecognition();
        }

        private void InitializeSearchCommand(VuiGrammar grammar)
        {
            // The localized text is both the phrase and its semantic value, so the recognized
            // phrase maps back to this command's SemanticValue.
            string search = Localization.GetByLocalizationKey("GoToSearchCommand");
            grammar.AddPhrase(search, search);

            // Each frame load replaces the command with a new instance; code holding the old one
            // keeps the old object.
            SearchCommand = new VuiCommand
            {
                SemanticValue = search,
                DisplayText = search,
                Persistence = VuiPersistence.VuiBarPrimaryCommand,
                TargetCommand = new RelayCommand(
                    () =>
                    {
                        Messenger.Default.Send(new NavigateToMessage(Pages.SearchPage, null));
                    })
            };
        }

        private void InitializeGoHomeCommand(VuiGrammar grammar)
        {
            string goHome = Localization.GetByLocalizationKey("GoToHomeCommand");

            grammar.AddPhrase(goHome, goHome);

            HomeCommand = new VuiCommand
            {
                SemanticValue = goHome,
                DisplayText = goHome,
                Persistence = VuiPersistence.VuiBarPrimaryCommand,
                TargetCommand = new RelayCommand(
                    () =>
                    {
                        Messenger.Default.Send(new NavigateToMessage(Pages.VodLandingPage));
                    })
            };
        }

        private void InitializeGoBackCommand()
        {
            // GoBack is a shared static command, so its persistence and handler are set on that
            // one object.
            VuiCommands.GoBack.Persistence = VuiPersistence.VuiBarPrimaryCommand;
            VuiCommands.GoBack.Executed -= this.OnGoBackExecuted;
            VuiCommands.GoBack.Executed += this.OnGoBackExecuted;
        }

        private void OnGoBackExecuted(object obj, System.EventArgs arg)
        {
            // Sends through the messenger resolved from IoC, while the other handlers here use
            // Messenger.Default.
            IoC.Get<IMessenger>().Send(new NavigateBackMessage());
        }

        /// <summary>
        /// Handles the <see cref="NavigatedMessage" /> event.
        /// </summary>
        /// <param name="message">The <see cref="NavigatedMessage"/> instance containing the event data.</param>
        private void OnNavigatedMessage(NavigatedMessage message)
        {
            // Deactivate old commands
            foreach (VuiCommand command in activeCommands)
            {
                VuiBar.Current.PrimaryCommands.Remove(command);
            }

            // Emptied so the list holds only what the new page gets.
            activeCommands.Clear();

            // With a null message or navigation item, the old commands are still removed and none
            // are added.
            if (message != null)
            {
                IRefAppNavigationItem currentView = message.RefAppNavigationItem;
                if (currentView != null)
                {
                    // Home and Endpoint get GoBack only; Search and any other type get GoBack and
                    // Home; ModalDialog gets GoBack unless its back action exits the app, in which
                    // case the list stays empty.
                    switch (currentView.LegendType)
                    {
                        case NavigationItemType.Home:
                        {
                            activeCommands.Add(VuiCommands.GoBack);
                            break;
                        }

                        case NavigationItemType.Search:
                        {
                            activeCommands.Add(VuiCommands.GoBack);
                            activeCommands.Add(HomeCommand);
                            break;
                        }

                        case NavigationItemType.Endpoint:
                        {
                            activeCommands.Add(VuiCommands.GoBack);
                            break;
                        }

                        case NavigationItemType.ModalDialog:
                        {
                            if (currentView.BackActionValue != BackAction.ExitApp)
                            {
                                activeCommands.Add(VuiCommands.GoBack);
                            }

                            break;
                        }
                        default:
                        {
                            activeCommands.Add(VuiCommands.GoBack);
                            activeCommands.Add(HomeCommand);
                            break;
                        }
                    }

                    // Activate needed commands
                    activeCommands.ForEach(command => VuiBar.Current.PrimaryCommands.Add(command));
                }
            }
        }

        /// <summary>
        /// The as cast gives null when the root visual is not an XboxApplicationFrame.
        /// </summary>
        private XboxApplicationFrame RootVisual
        {
            get
            {
                return Application.Current.RootVisual as XboxApplicationFrame;
            }
        }
    }
}
