namespace XboxApplication
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using GalaSoft.MvvmLight.Messaging;
    using Microsoft.Xbox.Controls;
    using Microsoft.Xbox.Input;
    using Microsoft.Xbox.Samples.Video.Common;
    using Microsoft.Xbox.Samples.Video.Common.Authentication;
    using Microsoft.Xbox.Samples.Video.Common.Helpers;
    using Microsoft.Xbox.Samples.Video.Common.InversionOfControl;
    using Microsoft.Xbox.Samples.Video.Common.Network;
    using Microsoft.Xbox.Samples.Video.Common.Serialization;
    using Microsoft.Xbox.Samples.Video.Services.Cache;
    using Microsoft.Xbox.Samples.Video.Services;
    using Microsoft.Xbox.Samples.Video.Services.Cms;
    using Microsoft.Xbox.Samples.Video.Services.DeepLinking;
    using Microsoft.Xbox.Samples.Video.Services.Eas;
    using Microsoft.Xbox.Samples.Video.Services.Legend;
    using Microsoft.Xbox.Samples.Video.Services.LiveProgram;
    using Microsoft.Xbox.Samples.Video.Services.Messages;
    using Microsoft.Xbox.Samples.Video.Services.Navigation;
    using Microsoft.Xbox.Samples.Video.Services.ParentalControl;
    using Microsoft.Xbox.Samples.Video.Services.Presence;
    using Microsoft.Xbox.Samples.Video.Services.Sample;
    using Microsoft.Xbox.Samples.Video.Services.SignedInGamers;
    using Microsoft.Xbox.Samples.Video.Services.SocialNetwork;
    using Microsoft.Xbox.Samples.Video.Services.Sound;
    using Microsoft.Xbox.Samples.Video.Services.VuiApp;
    using Microsoft.Xbox.Samples.Video.Services.XboxAuthorization;

    /// <summary>
    /// The application the console loads. On startup it shows the root frame, registers every
    /// service with the class that implements it, starts the services and sends the messages the
    /// application itself owes; on exit it stops the services.
    /// </summary>
    public class App : Application
    {
        /// <summary>
        /// Launch parameter that picks the data family: Sample (the default) or Cms.
        /// </summary>
        public const string DataProviderImplementationParameter = "DataProviderImplementation";

        /// <summary>
        /// Launch parameter with the address of the CMS server that the CMS roots are built on.
        /// </summary>
        public const string CmsServerParameter = "CmsServer";

        /// <summary>
        /// Player index used when no user is engaged.
        /// </summary>
        private const int NoEngagedUserIndex = 254;

        /// <summary>
        /// How often the emergency alert feed is polled.
        /// </summary>
        private static readonly TimeSpan EasPollInterval = TimeSpan.FromMinutes(1);

        /// <summary>
        /// The services of every family. Each is one instance, shared by all its interfaces. The
        /// CMS family alone provides authentication, and the sample family alone the alert feed.
        /// </summary>
        private static readonly Type[] CommonServices =
        {
            typeof(AuthenticatedUserRepository), typeof(XmlSerialization), typeof(NetworkWebRequestMaker), typeof(MessageBoxHelper),
            typeof(NavigationService), typeof(SoundService), typeof(LegendService), typeof(GlobalVuiAppService), typeof(VuiViewService),
            typeof(KinectService), typeof(SignedInGamersProvider), typeof(XboxAuthTokenRequestMaker), typeof(AuthenticationService),
            typeof(DeepLinkLaunchService), typeof(ParentalControlsAccessChecker), typeof(ParentalControlService),
            typeof(BroadcastPresenceDialogProvider), typeof(PresenceService), typeof(BingSocialLinkPostProvider), typeof(SocialNetworkPostInvoker),
            typeof(EasService), typeof(LiveProgramStartingChecker), typeof(PreCacheService), typeof(CmsAuthenticationProvider), typeof(SampleEasDataProvider),
        };

        /// <summary>
        /// The sample data family.
        /// </summary>
        private static readonly Type[] SampleServices =
        {
            typeof(SampleVideosDataProvider), typeof(SampleCategoryDataProvider), typeof(SampleEpisodeDataProvider), typeof(SampleCastAndCrewmemberDataProvider),
            typeof(SampleSearchDataProvider), typeof(SampleProgramDataProvider), typeof(SampleLiveDataProvider), typeof(SampleInvoiceProvider), typeof(SampleUserDataRepository),
        };

        /// <summary>
        /// The CMS data family.
        /// </summary>
        private static readonly Type[] CmsServices =
        {
            typeof(CmsVideosDataProvider), typeof(CmsCategoryDataProvider), typeof(CmsEpisodeDataProvider), typeof(CmsCastAndCrewmemberDataProvider),
            typeof(CmsSearchDataProvider), typeof(CmsProgramDataProvider), typeof(CmsLiveDataProvider), typeof(CmsInvoiceProvider), typeof(CmsUserDataRepositoryService),
        };

        /// <summary>
        /// The running services, in the order they started.
        /// </summary>
        private readonly List<object> services = new List<object>();

        /// <summary>
        /// Initializes a new instance of the <see cref="App"/> class.
        /// </summary>
        public App()
        {
            this.Startup += this.OnStartup;
            this.Exit += this.OnExit;
        }

        /// <summary>
        /// Shows the frame, registers and starts the services, and announces the start.
        /// </summary>
        /// <param name="sender">The application.</param>
        /// <param name="e">The launch parameters.</param>
        private void OnStartup(object sender, StartupEventArgs e)
        {
            string value;
            Settings.DataProviderImplementation = e.InitParams.TryGetValue(DataProviderImplementationParameter, out value)
                ? (DataProviderImplementation)Enum.Parse(typeof(DataProviderImplementation), value, true)
                : DataProviderImplementation.Sample;
            CmsSettings.ServerAddress = e.InitParams.TryGetValue(CmsServerParameter, out value) ? new Uri(value) : null;

            XboxApplicationFrame frame = new XboxApplicationFrame();
            frame.Loaded += (s, args) => Messenger.Default.Send(new XboxApplicationFrameLoadedMessage());
            this.RootVisual = frame;

            IoC.Clear();
            IoC.Register<IMessenger>(Messenger.Default);
            Type[] family = Settings.DataProviderImplementation == DataProviderImplementation.Cms ? CmsServices : SampleServices;
            foreach (Type type in CommonServices.Concat(family))
            {
                object service = Activator.CreateInstance(type);
                IoC.Register(type, service);
                foreach (Type contract in type.GetInterfaces())
                {
                    IoC.Register(contract, service);
                }

                this.services.Add(service);
            }

            this.services.ForEach(IoC.Buildup);
            this.services.ForEach(service => Call(service, "StartService"));

            Messenger.Default.Send(new ApplicationStartupMessage
            {
                InitializationParameters = e.InitParams,
                EngagedUserIndex = Kinect.EngagedUserInformation == null ? NoEngagedUserIndex : Kinect.EngagedUserInformation.PlayerIndex
            });
            Messenger.Default.Send(new EasInitializedMessage { PollInterval = EasPollInterval });
        }

        /// <summary>
        /// Stops the services.
        /// </summary>
        /// <param name="sender">The application.</param>
        /// <param name="e">Empty arguments.</param>
        private void OnExit(object sender, EventArgs e)
        {
            this.services.ForEach(service => Call(service, "StopService"));
            this.services.Clear();
        }

        /// <summary>
        /// Calls a service's parameterless method of that name, where it has one: not every service
        /// that starts and stops declares IAppService.
        /// </summary>
        /// <param name="service">The service.</param>
        /// <param name="methodName">The method's name.</param>
        private static void Call(object service, string methodName)
        {
            var method = service.GetType().GetMethod(methodName, Type.EmptyTypes);
            if (method != null)
            {
                method.Invoke(service, null);
            }
        }
    }
}
