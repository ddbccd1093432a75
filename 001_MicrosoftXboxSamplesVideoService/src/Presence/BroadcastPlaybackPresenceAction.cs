namespace Microsoft.Xbox.Samples.Video.Services.Presence
{
    using System;
    using System.Globalization;
    using System.Text;
    using Microsoft.Xbox.Samples.Video.Common.InversionOfControl;
    using Microsoft.Xbox.Samples.Video.Common.Logging;
    using Microsoft.Xbox.Samples.Video.Common.Resources;
    using Microsoft.Xbox.Samples.Video.Models;
    using Microsoft.Xbox.Samples.Video.Services.SignedInGamers;
    using Ninject;

    /// <summary>
    /// Represents a command that broadcast to the 360 that user is starting to watch a particular video.
    /// </summary>
    public class BroadcastPlaybackPresenceAction : IBroadcastPresenceAction
    {
        /// <summary>
        /// Stores a string of dash key from which presence status string will be loaded.
        /// </summary>
        public static readonly string PresenceVideoWatchingStatusKey = "PresenceVideoWatchingStatus";

        /// <summary>
        /// Stores a string of dash key from which presencd private suffix string will be loaded.
        /// </summary>
        public static readonly string PresenceVideoPrivateSuffixKey = "PresenceVideoPrivateSuffix";

        /// <summary>
        /// Keeps a reference to the content model to be broadcast to presence.
        /// </summary>
        private readonly MediaContentModel mediaContentModel;
        
        /// <summary>
        /// Initializes a new instance of the <see cref="BroadcastPlaybackPresenceAction"/> class.
        /// </summary>        
        public BroadcastPlaybackPresenceAction()
        {
            // Use IoC to build up the parameters
            IoC.Buildup<BroadcastPlaybackPresenceAction>(this);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BroadcastPlaybackPresenceAction"/> class.
        /// </summary>
        /// <param name="mediaContentModel">Content model object to be watched.</param>
        public BroadcastPlaybackPresenceAction(MediaContentModel mediaContentModel)
        {
            // The parameterless constructor leaves this null, and the presence title then becomes
            // an empty string.
            this.mediaContentModel = mediaContentModel;

            // Use IoC to build up the parameters
            IoC.Buildup<BroadcastPlaybackPresenceAction>(this);
        }

        /// <summary>
        /// Gets or sets the signed in gamers provider.
        /// </summary>
        /// <value>The signed in gamers provider.</value>
        [Inject]
        public ISignedInGamersProvider SignedInGamersProvider { get; set; }

        /// <summary>
        /// Gets or sets the broadcast presence dialog provider.
        /// </summary>
        [Inject]
        public IBroadcastPresenceDialogProvider BroadcastPresenceDialogProvider { get; set; }

        /// <summary>
        /// Gets or sets the performance data repository
        /// </summary>
        [Inject]
        public IUserSettingsDataRepository UserSettingsDataRepository { get; set; }

        /// <summary>
        /// Broadcasts a WPF EntertainmentPlayback presence for each signed in gamer that is willing
        /// to participate in presence sharing and shows a notification for those who haven't been
        /// already notified.
        /// </summary>
        public void Broadcast()
        {
            // Gamers are asked one at a time from index 0; the state carries the answers between
            // the async dialog callbacks.
            var userState = new VideoSharingConfirmUserState
            {
                MediaContentModel = this.mediaContentModel,
                CurrentGamerIndex = 0,
                Gamers = this.SignedInGamersProvider.SignedInGamers
            };

            this.ConfirmGamerVideoSharing(userState);
        }

        /// <summary>
        /// Confirms if gamer want to share.
        /// </summary>
        /// <param name="userStateInput">The user state associated with this confirmation operation.</param>
        private void ConfirmGamerVideoSharing(VideoSharingConfirmUserState userStateInput)
        {
            // Each callback adds one to the index and calls back in, so this branch repeats until
            // every gamer has answered, then falls to the else.
            if (userStateInput.CurrentGamerIndex <= userStateInput.Gamers.Count - 1)
            {
                var gamer = userStateInput.Gamers[userStateInput.CurrentGamerIndex];
                this.BroadcastPresenceDialogProvider.ConfirmVideoSharing(gamer, userStateInput, (isEnabled, userState) =>
                {
                    // Build presence strings and add to user state to be set later
                    string presenceStatusFormatString = Localization.GetByLocalizationKey(PresenceVideoWatchingStatusKey);
                    string presenceStatus = string.Format(CultureInfo.CurrentCulture, presenceStatusFormatString, this.GetMediaContentPresenceTitle(userState.MediaContentModel));
                    string presencePrivateStatus = string.Format(CultureInfo.CurrentCulture, presenceStatusFormatString, Localization.GetByLocalizationKey(PresenceVideoPrivateSuffixKey));
                    // Gamers who decline still get a status, built from the private suffix in
                    // place of the title.
                    userState.GamerPresenceStatusSet.Add(userState.CurrentGamerIndex, isEnabled ? presenceStatus : presencePrivateStatus);

                    // determine if a toast needs to be shown for this gamer
                    if (isEnabled && !this.UserSettingsDataRepository.GetNotifiedPresenceSharingForGamer(userStateInput.Gamers[userState.CurrentGamerIndex].Gamertag))
                    {
                        userState.GamersThatShouldSeeSharingNotifications.Add(userStateInput.Gamers[userState.CurrentGamerIndex]);
                    }

                    userState.CurrentGamerIndex++;
                    this.ConfirmGamerVideoSharing(userState);
                });
            }
            else
            {
                // Set the presence for all the users that need to watch
                foreach (int confirmedGamerIndex in userStateInput.GamerPresenceStatusSet.Keys)
                {
                    // Indexes are checked against the current list, which may have changed while
                    // the dialogs were open.
                    if (confirmedGamerIndex >= 0 && confirmedGamerIndex < userStateInput.Gamers.Count)
                    {
                        var gamer = userStateInput.Gamers[confirmedGamerIndex];

                        gamer.PresenceMode = PresenceService.PresenceModeString;
                        gamer.SetPresenceProperty(PresenceService.PresenceStatus, userStateInput.GamerPresenceStatusSet[confirmedGamerIndex]);
                    }
                }

                // Show a toast that will allow the users to enable/disable presence sharing at any point
                if (userStateInput.GamersThatShouldSeeSharingNotifications.Count > 0)
                {
                    // Gamertags are joined with commas and no spaces, e.g. "A,B,C".
                    var gamersContainer = new StringBuilder();

                    // sample code respects user’s choice - prevents sharing on a per-gamer basis
                    for (int i = 0; i <= userStateInput.GamersThatShouldSeeSharingNotifications.Count - 1; i++)
                    {
                        gamersContainer.Append(userStateInput.GamersThatShouldSeeSharingNotifications[i].Gamertag);
                        if (i != userStateInput.GamersThatShouldSeeSharingNotifications.Count - 1)
                        {
                            gamersContainer.Append(",");
                        }
                    }

                    string message = string.Format(CultureInfo.InvariantCulture, Localization.GetByLocalizationKey("PresenceSharingNotificationMessage"), gamersContainer);
                    this.BroadcastPresenceDialogProvider.NotifyRichPresenceSharing(
                        Localization.GetByLocalizationKey("PresenceSharingNotificationTitle"),
                        message,
                        userStateInput.GamersThatShouldSeeSharingNotifications,
                        (result) =>
                        {
                            // set the flags to avoid future notifications for the same set of users
                            foreach (var gamer in userStateInput.GamersThatShouldSeeSharingNotifications)
                            {
                                // Flags are set only after the toast is answered, whatever the
                                // result, and a gamer already flagged is skipped.
                                if (!this.UserSettingsDataRepository.GetNotifiedPresenceSharingForGamer(gamer.Gamertag))
                                {
                                    this.UserSettingsDataRepository.SetNotifiedPresenceSharingForGamer(gamer.Gamertag);
                                }
                            }
                        });
                }
            }
        }

        /// <summary>
        /// Gets the media content presence title..
        /// </summary>
        /// <param name="contentModel">The content model.</param>
        /// <returns>Media content model.</returns>
        public string GetMediaContentPresenceTitle(MediaContentModel contentModel)
        {
            // For an episode the series name is shown instead of the episode title, and a null
            // series name is passed through as it is.
            var episode = contentModel as EpisodeModel;
            if (episode != null)
            {
                return episode.SeriesName;
            }

            if (contentModel == null)
            {
                return string.Empty;
            }

            return contentModel.Title ?? string.Empty;
        }       
    }
}
