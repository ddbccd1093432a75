/*
 * Exposes user settings: the closed caption language, the usage-data consent and prompt flags, and
 * whether presence sharing was noted for each gamertag. It also raises UserSettingsAvailable for
 * listeners.
 */
using Microsoft.Xbox.Samples.Video.Common;
using System;

namespace Microsoft.Xbox.Samples.Video.Services
{
    public interface IUserSettingsDataRepository
    {
        event EventHandler<UserSettingsAvailableEventArgs> UserSettingsAvailable;

        string ClosedCaptionLanguage { get; set; }

        bool SendUsageData { get; set; }

        bool PromptedUserForUsageData { get; set; }

        bool GetNotifiedPresenceSharingForGamer(string gamerTag);

        void SetNotifiedPresenceSharingForGamer(string gamerTag);
    }
}
