using System;
using System.Globalization;
using Microsoft.Xbox.Samples.Video.Models;

namespace Microsoft.Xbox.Samples.Video.Services.SocialNetwork
{
    /// <summary>
    /// BingSocialLinkPostProvider
    /// </summary>
    public class BingSocialLinkPostProvider : ISocialLinkProvider
    {
        private const string BaseUri = "http://www.bing.com";
        private const string MovieUriExtension = "/movies/search/overview?q={0}";
        private const string EpisodeUriFormat = "/tv/episodes?q={0}&seasonnumber={1}&episodenumber={2}";
        private const string SeriesUriFormat = "/tv/overview?q={0}";
        private const string CastUriFormat = "/images/search?q={0}";
        private const string LiveUriFormat = "/search?q={0}";

        /// <summary>
        /// Gets the program pop-up Uri.
        /// </summary>
        /// <param name="model">The program model.</param>
        /// <returns>Uri for the program</returns>
        public Uri GetProgramUri(ProgramModel model)
        {
            // Lower-casing follows the current culture, the title is escaped and spaces become '+';
            // "The Matrix" gives "/movies/search/overview?q=the+matrix".
            string name = Uri.EscapeDataString(model.Title.ToLower(CultureInfo.CurrentCulture)).Replace("%20", "+");
            string fullUri = string.Format(CultureInfo.CurrentCulture, MovieUriExtension, name);

            return new Uri(BaseUri + fullUri);
        }

        /// <summary>
        /// Gets the series pop-up Uri.
        /// </summary>
        /// <param name="model">The series model.</param>
        /// <returns>Uri for the series</returns>
        public Uri GetSeriesUri(SeriesModel model)
        {
            // Same slug rule as programs; a null title throws here.
            string name = Uri.EscapeDataString(model.Title.ToLower(CultureInfo.CurrentCulture)).Replace("%20", "+");
            string fullUri = string.Format(CultureInfo.CurrentCulture, SeriesUriFormat, name);

            return new Uri(BaseUri + fullUri);
        }

        /// <summary>
        /// Gets the episode pop-up Uri.
        /// </summary>
        /// <param name="model">The episode model.</param>
        /// <returns>Uri for the episode</returns>
        public Uri GetEpisodeUri(EpisodeModel model)
        {
            // The episode search uses the series name plus season and episode numbers, e.g.
            // "lost", 2, 5 gives "&seasonnumber=2&episodenumber=5".
            string name = Uri.EscapeDataString(model.SeriesName.ToLower(CultureInfo.CurrentCulture)).Replace("%20", "+");
            string fullUri = string.Format(
                CultureInfo.CurrentCulture, EpisodeUriFormat, name, model.SeasonNumber, model.Number);

            return new Uri(BaseUri + fullUri);
        }

        /// <summary>
        /// Gets the cast pop-up Uri.
        /// </summary>
        /// <param name="model">The cast model.</param>
        /// <returns>Uri for the cast</returns>
        public Uri GetCastUri(CastAndCrewmemberModel model)
        {
            // Cast names search images, e.g. "Jane Doe" becomes "/images/search?q=jane+doe".
            string name = Uri.EscapeDataString(model.Name.ToLower(CultureInfo.CurrentCulture)).Replace("%20", "+");
            string fullUri = string.Format(CultureInfo.CurrentCulture, CastUriFormat, name);
            return new Uri(BaseUri + fullUri);
        }

        /// <summary>
        /// Gets the live program pop-up Uri.
        /// </summary>
        /// <param name="model">The program model.</param>
        /// <returns>Uri for the program</returns>
        public Uri GetLiveProgramUri(LiveProgramModel model)
        {
            // Live titles are upper-cased invariantly, unlike the other links, and go to a general
            // web search.
            return new Uri(
                BaseUri + string.Format(CultureInfo.CurrentCulture, LiveUriFormat, Uri.EscapeDataString(model.Title.ToUpperInvariant()).Replace("%20", "+")));
        }
    }
}
