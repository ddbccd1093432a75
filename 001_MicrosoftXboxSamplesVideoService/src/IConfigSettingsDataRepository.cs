/*
 * Read-write store of configuration values: service and content URLs, region, FIPS and zip codes,
 * an EAS public key, EAS and key polling timings, and user and device identifiers. Every member is
 * a plain get/set property, so each implementation decides where values come from and whether
 * setting one persists it.
 */
using Microsoft.Xbox.Samples.Video.Common;
using Microsoft.Xbox.Samples.Video.Common.Exceptions;
using Microsoft.Xbox.Samples.Video.Models;

namespace Microsoft.Xbox.Samples.Video.Services
{
    public interface IConfigSettingsDataRepository
    {
        string EulaUrl { get; set; }

        string ParentalMessageUrl { get; set; }

        string EpgBaseUrl { get; set; }

        string ProfileUrl { get; set; }

        string ThumbnailUrl { get; set; }

        string EPGRegion { get; set; }

        string FipsCode { get; set; }

        string EasTimeSlot { get; set; }

        string ResourceFilesUrl { get; set; }

        string ActivationServiceUrl { get; set; }

        string EulaServiceUrl { get; set; }

        string ChannelLogoUrl { get; set; }

        /// <summary>
        /// EasPollWindow, KeyPollInterval and KeyPollWindow are the only int members, and this
        /// contract does not fix their units.
        /// </summary>
        int EasPollWindow { get; set; }

        string EasUrl { get; set; }

        string EasPublicKey { get; set; }

        string BootstrapUrl { get; set; }

        string SettingsUrl { get; set; }

        string CaspianUserId { get; set; }

        int KeyPollInterval { get; set; }

        int KeyPollWindow { get; set; }

        string KeyCacheUrl { get; set; }

        string ZipCode { get; set; }

        string DeviceId { get; set; }
    }
}
