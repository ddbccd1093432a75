/*
 * Mutable state holder with a presence status map keyed by int, a current gamer index, two gamer
 * lists and a media content model; it has no logic of its own.
 */
namespace Microsoft.Xbox.Samples.Video.Services.Presence
{
    using System.Collections.Generic;
    using Microsoft.Xbox.Samples.Video.Models;
    using Microsoft.Xbox.Samples.Video.Services.SignedInGamers;

    public sealed class VideoSharingConfirmUserState
    {
        /// <summary>
        /// The collections start empty, so the getters return null only if a caller sets null.
        /// </summary>
        private Dictionary<int, string> gamerPresenceStatusSet = new Dictionary<int, string>();

        private List<ISignedInGamer> gamersThatShouldSeeSharingNotifications = new List<ISignedInGamer>();

        private List<ISignedInGamer> gamers = new List<ISignedInGamer>();

        public Dictionary<int, string> GamerPresenceStatusSet
        {
            get
            {
                return this.gamerPresenceStatusSet;
            }

            set
            {
                // Setters replace the whole collection, so references taken earlier still point to
                // the old one.
                this.gamerPresenceStatusSet = value;
            }
        }

        /// <summary>
        /// Nothing here ties this index to the bounds of Gamers.
        /// </summary>
        public int CurrentGamerIndex { get; set; }

        public List<ISignedInGamer> GamersThatShouldSeeSharingNotifications
        {
            get
            {
                return this.gamersThatShouldSeeSharingNotifications;
            }

            set
            {
                this.gamersThatShouldSeeSharingNotifications = value;
            }
        }

        public List<ISignedInGamer> Gamers 
        {
            get
            {
                return this.gamers;
            }

            set
            {
                this.gamers = value;
            }
        }

        public MediaContentModel MediaContentModel { get; set; }
    }
}
