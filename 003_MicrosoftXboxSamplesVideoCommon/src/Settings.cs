using System;
using System.Collections.Generic;
using Microsoft.Xbox.Samples.Video.Common.Resources;

namespace Microsoft.Xbox.Samples.Video.Common
{
    /// <summary>
    /// Static class containing all global settings
    /// </summary>
    public static class Settings
    {
        private static DataProviderImplementation dataProviderImplementation = DataProviderImplementation.Sample;

        /// <summary>
        /// Keys are localized display names resolved once, when the class is first used. If two
        /// translations were identical, the initializer would throw on the duplicate key.
        /// </summary>
        private static readonly Dictionary<string, string> closedCaptionLanguages = new Dictionary<string, string>
        {
            { Localization.GetByLocalizationKey("ClosedCaptionEnglish"), "eng" },
            { Localization.GetByLocalizationKey("ClosedCaptionDutch"), "nld" },
            { Localization.GetByLocalizationKey("ClosedCaptionFrench"), "fra" }
        };

        /// <summary>
        /// The data family the app runs on, chosen at launch. No Caspian family exists, so Sample is
        /// the default; with Cms the escaping branches in NetworkWebRequestMaker run.
        /// </summary>
        public static DataProviderImplementation DataProviderImplementation
        {
            get { return dataProviderImplementation; }
            set { dataProviderImplementation = value; }
        }

        /// <summary>
        /// Number of results requested per page.
        /// </summary>
        public static int ResultsPageSize
        {
            get { return 20; }
        }

        /// <summary>
        /// Authenticated CP Uri.
        /// </summary>
        /// <remarks>Uri for subscriptions. Default value supplied.</remarks>
        public static Uri ContentProviderAuthenticatedUrn
        {
            // A new Uri is built on each access, so callers never share an instance.
            get { return new Uri("https://contentprovider.example/HomeBase/DeviceInfoService/CERestService.svc"); }
        }

        /// <summary>
        /// A URL to an avatar - not the body, only the small or body path should change... the rest should stay the same
        /// </summary>
        public static string FullAvatarUrlTemplate
        {
            // {0} is filled with string.Format. Only the segment between avatar/ and the file name
            // varies.
            get { return "http://avatar.xboxlive.com/avatar/{0}/avatar-body.png"; }
        }

        /// <summary>
        /// App Mode - AppSnap or StandardProgramming
        /// </summary>
        public static ProgrammingMode ProgrammingMode
        {
            get { return ProgrammingMode.StandardProgramming; }
        }

        /// <summary>
        /// Is content provider authentication enabled.
        /// </summary>
        public static bool IsAuthenticationEnabled
        {
            get { return true; }
        }

        /// <summary>
        /// Closed Captain languages to be displayed.
        /// Key is language name to be displayed, value is packager language string.
        /// </summary>
        public static Dictionary<string, string> ClosedCaptionLanguages
        {
            get { return closedCaptionLanguages; }
        }

        /// <summary>
        /// Are adds being used.
        /// </summary>
        public static bool AreAdsOn
        {
            get { return false; }
        }

        /// <summary>
        /// When true, allows purchasing, renting, or subscription activating content
        /// </summary>
        public static bool IsPurchasingEnabled
        {
            get { return true; }
        }

        /// <summary>
        /// Number of seconds before the media player decides that it's had enough buffering and should time out
        /// </summary>
        public static double PlayerSecondsForBufferingTimeout
        {
            // Measured in seconds, so 40 means the player gives up after 40 seconds of buffering.
            get { return 40; }
        }

        public static AdType AdType
        {
            get { return AdType.Progressive; }
        }
    }
}
