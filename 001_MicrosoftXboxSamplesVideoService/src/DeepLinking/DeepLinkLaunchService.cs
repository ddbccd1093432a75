using System;
using System.Collections.Generic;
using System.Linq;
using GalaSoft.MvvmLight.Messaging;
using Microsoft.Xbox.Samples.Video.Common.Exceptions;
using Microsoft.Xbox.Samples.Video.Common.InversionOfControl;
using Microsoft.Xbox.Samples.Video.Common.Resources;
using Microsoft.Xbox.Samples.Video.Models;
using Microsoft.Xbox.Samples.Video.Services.LiveProgram;
using Microsoft.Xbox.Samples.Video.Services.Messages;
using Microsoft.Xbox.Samples.Video.Services.SignedInGamers;
using Microsoft.Xna.Framework.GamerServices;
using Ninject;

namespace Microsoft.Xbox.Samples.Video.Services.DeepLinking
{
    /// <summary>
    /// Reads the launch data at startup, then sends the user to the guide or to live TV, or to an
    /// upsell or error page.
    /// </summary>
    public class DeepLinkLaunchService : IDeepLinkLaunchService, IAppService
    {
        /// <summary>
        /// The launch parameter delimiter.
        /// </summary>
        public const char LaunchParameterDelimiter = '_';

        /// <summary>
        /// The guide type name.
        /// </summary>
        public const string GuideTypeName = "[guide]";

        /// <summary>
        /// The live type name
        /// </summary>
        public const string LiveTypeName = "[livetv]";

        /// <summary>
        /// Gets or sets the live data provider.
        /// </summary>
        /// <value>
        /// The live data provider.
        /// </value>
        [Inject]
        public ILiveDataProvider LiveDataProvider { get; set; }

        /// <summary>
        /// Gets a value indicating whether this instance is application launched deep linked.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is application launched deep linked; otherwise, <c>false</c>.
        /// </value>
        public bool IsApplicationLaunchedDeepLinked { get; private set; }

        /// <summary>
        /// Gets or sets a value indicating whether the deep link input parameters are invalid.
        /// </summary>
        /// <value>
        /// <c>true</c> if [deep link input parameters invalid]; otherwise, <c>false</c>.
        /// </value>
        private bool IsDeepLinkInputParameterInvalid { get; set; }

        /// <summary>
        /// Gets or sets the target id.
        /// </summary>
        /// <value>
        /// The target id.
        /// </value>
        private int TargetId { get; set; }

        /// <summary>
        /// Gets or sets the type of the program.
        /// </summary>
        /// <value>
        /// The type of the program.
        /// </value>
        private string ProgramType { get; set; }

        /// <summary>
        /// Sets the deep link target parameters.
        /// </summary>
        /// <param name="inputParameters">The launch data naming the program type to open.</param>
        public void SetDeepLinkTargetParameters(string inputParameters)
        {
            try
            {
                if (!string.IsNullOrEmpty(inputParameters))
                {
                    // This is set before validation, so a bad value still counts as a deep launch
                    // and LaunchDeepLink will show the error screen.
                    this.IsApplicationLaunchedDeepLinked = true;
                    
                    // Only the exact strings "[guide]" and "[livetv]" are accepted.
                    // LaunchParameterDelimiter isn't used here, so something like "[livetv]_5" is
                    // rejected.
                    if (inputParameters == GuideTypeName)
                    {
                        ProgramType = inputParameters;
                    }
                    else if (inputParameters == LiveTypeName)
                    {
                        ProgramType = inputParameters;
                    }
                    else
                    {
                        throw new InvalidOperationException();
                    }
                }
            }
            catch
            {
                // Every failure ends up here and just sets a flag, so a bad launch string can
                // never throw during startup.
                this.IsDeepLinkInputParameterInvalid = true;
            }
        }

        /// <summary>
        /// Handles the cancel deep link messages.
        /// </summary>
        /// <param name="msg">The message.</param>
        public void CancelDeepLinkMessageHandler(DeepLinkCanceledMessage msg)
        {
            this.CancelDeepLink();
        }

        /// <summary>
        /// Gets the messenger instance that exposes registration/subscription APIs for the view model and other components.
        /// </summary>
        public IMessenger MessengerInstance
        {
            get { return GalaSoft.MvvmLight.Messaging.Messenger.Default; }
        }

        /// <summary>
        /// Launches the deep link.
        /// </summary>
        public bool LaunchDeepLink()
        {
            // Returns true whenever a deep link was requested, even if it fell back to the upsell
            // or error page. It returns false only for a normal launch, or after CancelDeepLink.
            if (!IsApplicationLaunchedDeepLinked)
            {
                return false;
            }

            if (IsDeepLinkInputParameterInvalid)
            {
                // An invalid parameter shows the error screen once and goes no further.
                NavigateToDeepLinkErrorScreen();
                return true;
            }

            if (ProgramType == GuideTypeName)
            {
                Messenger.Default.Send(new NavigateToMessage(Pages.LiveProgramGuide));
            }
            else if (ProgramType == LiveTypeName)
            {
                // This is resolved from the container by concrete type, not through the injected
                // interface.
                var signedInGamersProvider = IoC.Get<SignedInGamersProvider>();
                if (!signedInGamersProvider.SignedInGamersHavePremiumVideoAccess())
                {
                    // Go to upsell page
                    Messenger.Default.Send(new NavigateToMessage(Pages.GoldUpsellPage));
                }
                else
                {
                    // Navigation happens later, when the programming arrives. The method has
                    // already returned true by then.
                    LiveDataProvider.GetAllCurrentProgramming(
                        (List<LiveChannelModel> channels) =>
                            {
                                // Either a null result or an empty list is treated as nothing to
                                // play. Otherwise the first channel opens.
                                if (channels != null && channels.Count > 0)
                                {
                                    Messenger.Default.Send(new NavigateToMessage(Pages.LivePlayerPage, channels.First()));
                                }
                                else
                                {
                                    NavigateToDeepLinkErrorScreen();
                                }
                            });
                }
            }
            else
            {
                NavigateToDeepLinkErrorScreen();
            }

            return true;
        }

        private void OnWebException(Exception exception)
        {
            NavigateToDeepLinkErrorScreen();
        }
        
        private static void NavigateToDeepLinkErrorScreen()
        {
            Messenger.Default.Send(new NavigateToErrorMessage(new ErrorData
            {
                Title = Localization.GetByLocalizationKey("ErrorDeepLinkedProgramNotFoundTitle"),
                Message = Localization.GetByLocalizationKey("ErrorDeepLinkedProgramNotFoundMessage"),
                ErrorOptionsProvided = ErrorOptions.OkCancel
            }));
        }

        /// <summary>
        /// Handles the application startup message.
        /// </summary>
        /// <param name="msg">The message.</param>
        protected void ApplicationStartupMessageHandler(ApplicationStartupMessage msg)
        {
            string launchParametersAsString;
            // The launch string comes only from the "XboxLaunchData" startup parameter. If that
            // key is missing, the app starts normally.
            if (msg.InitializationParameters.TryGetValue("XboxLaunchData", out launchParametersAsString))
            {
                SetDeepLinkTargetParameters(launchParametersAsString);
            }
        }

        /// <summary>
        /// Starts the service.
        /// </summary>
        public void StartService()
        {
            // Both registrations pass true so that derived message types are also received.
            this.MessengerInstance.Register<DeepLinkCanceledMessage>(this, true, this.CancelDeepLinkMessageHandler);
            this.MessengerInstance.Register<ApplicationStartupMessage>(this, true, this.ApplicationStartupMessageHandler);
        }

        /// <summary>
        /// Stops the service.
        /// </summary>
        public void StopService()
        {
            this.MessengerInstance.Unregister<DeepLinkCanceledMessage>(this, this.CancelDeepLinkMessageHandler);
            this.MessengerInstance.Unregister<ApplicationStartupMessage>(this, this.ApplicationStartupMessageHandler);
        }

        /// <summary>
        /// Cancels the deep link.
        /// </summary>
        public void CancelDeepLink()
        {
            // This only clears the launched flag. ProgramType and the invalid flag stay as they
            // are.
            this.IsApplicationLaunchedDeepLinked = false;
        }
    }
}
