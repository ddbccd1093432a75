using System;
using System.Globalization;

using Microsoft.Xbox.Samples.Video.Common;

namespace Microsoft.Xbox.Samples.Video.Services.Cms
{
    public static class CmsSettings
    {
        /// <summary>
        /// Gets or sets the address of the CMS server every root is built on; null keeps the hosts
        /// below.
        /// </summary>
        public static Uri ServerAddress { get; set; }

        /// <summary>
        /// Shared base for every CMS root; the authentication setting picks which host and scheme
        /// all other roots are built on.
        /// </summary>
        private static string ReferenceAppUriRoot
        {
            get
            {
                var uriRoot = string.Empty;

                if (Settings.IsAuthenticationEnabled)
                {
                    uriRoot = "https://dev.videoservice.example/";
                }
                else
                {
                    uriRoot = "http://services.videoservice.example/xboxlive/";
                }

                // A server address given at launch replaces the host; the paths stay.
                if (ServerAddress != null)
                {
                    uriRoot = new Uri(ServerAddress, new Uri(uriRoot).AbsolutePath).ToString();
                }

                return uriRoot;
            }
        }

        /// <summary>
        /// Gets a value indicating whether is StartTime corrected.
        /// </summary>
        public static bool IsLiveProgramStartTimeCorrected
        {
            // Fixed to true, so anything branching on this always takes the corrected path.
            get { return true; }
        }

        /// <summary>
        /// Gets the cms reference application video root.
        /// </summary>
        public static string CmsReferenceAppVideoRoot
        {
            // With authentication on, video content lives under "cms/" on the base root; otherwise
            // it is the base root itself.
            get
            {
                var uriRoot = string.Empty;

                if (Settings.IsAuthenticationEnabled)
                {
                    uriRoot = string.Format(CultureInfo.InvariantCulture, "{0}cms/", ReferenceAppUriRoot);
                }
                else
                {
                    uriRoot = ReferenceAppUriRoot;
                }

                return uriRoot;
            }
        }

        /// <summary>
        /// Gets the cms reference application live root.
        /// </summary>
        public static string CmsReferenceAppLiveRoot
        {
            // Live data uses "cms2/" rather than "cms/" when authentication is on, unlike the
            // video root.
            get
            {
                var uriRoot = string.Empty;

                if (Settings.IsAuthenticationEnabled)
                {
                    uriRoot = string.Format(CultureInfo.InvariantCulture, "{0}cms2/", ReferenceAppUriRoot);
                }
                else
                {
                    uriRoot = ReferenceAppUriRoot;
                }

                return uriRoot;
            }
        }

        /// <summary>
        /// Gets the cms reference application invoice root.
        /// </summary>
        public static string CmsReferenceAppInvoiceRoot
        {
            // Resolves to the same address as the live root in both modes.
            get
            {
                var uriRoot = string.Empty;

                if (Settings.IsAuthenticationEnabled)
                {
                    uriRoot = string.Format(CultureInfo.InvariantCulture, "{0}cms2/", ReferenceAppUriRoot);
                }
                else
                {
                    uriRoot = ReferenceAppUriRoot;
                }

                return uriRoot;
            }
        }

        /// <summary>
        /// Gets the cms reference application authorization root.
        /// </summary>
        public static string CmsReferenceAppAuthorizationRoot
        {
            // Always appends "auth/", whichever base root the authentication setting selects.
            get { return string.Format(CultureInfo.InvariantCulture, "{0}auth/", ReferenceAppUriRoot); }
        }
    }
}
