using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xbox.Samples.Video.Common;
using Microsoft.Xbox.Samples.Video.Models;
using Microsoft.Xbox.Samples.Video.Services.Sample.Models;

namespace Microsoft.Xbox.Samples.Video.Services.Sample
{
    /// <summary>
    /// Sample implementation for fetching CastAndCrewmember data.
    /// </summary>
    public class SampleCastAndCrewmemberDataProvider : ICastAndCrewmemberDataProvider
    {
        /// <summary>
        /// Returns the list of CastAndCrewmemberModel for a program asynchronously.
        /// </summary>
        /// <param name="program">The program for which to get the CastAndCrewmembers.</param>
        /// <param name="callback">The action to call when the asynchronous request succeeds.</param>
        public void GetCast(MediaContentModel program, Action<List<CastAndCrewmemberModel>> callback)
        {
            // A null callback makes the call a silent no-op rather than an exception.
            if (callback == null)
            {
                return;
            }

            // Cast only changes the static element type; every item returned by CastAndCrewmembers
            // must already be a CastAndCrewmemberModel or ToList throws InvalidCastException.
            var result = SampleSettings.CastAndCrewmembers().Cast<CastAndCrewmemberModel>().ToList();

            callback(result);
        }

        /// <summary>
        /// Returns the list of movies and TV episodes in which the cast and crew member appeared.
        /// </summary>
        /// <param name="castAndCrew">The cast and crew member for which to get the programs.</param>
        /// <param name="callback">The action to call when the asynchronous request succeeds.</param>
        public void GetContent(CastAndCrewmemberModel castAndCrew, Action<List<MediaContentModel>> callback)
        {
            if (callback == null)
            {
                return;
            }

            // Each pass adds one episode and one movie, so the list holds twice ResultsPageSize
            // items, alternating episode then movie; a page size of zero gives an empty list.
            int resultPageSize = Settings.ResultsPageSize;
            List<MediaContentModel> content = new List<MediaContentModel>();

            for (int i = 0; i < resultPageSize; i++)
            {
                SampleEpisodeModel episode =
                    SampleSettings.Episode();
                // Episode ids start at 3000 and movie ids at 2000, so with a page size above 1000
                // the movie ids would run into the episode range; with 5, episodes are 3000 to
                // 3004 and movies 2000 to 2004.
                episode.Id = 3000 + i;
                // The index suffix makes titles distinct, as in "Title 0", "Title 1".
                episode.Title = episode.Title + " " + i;
                content.Add(episode);

                SampleMovieModel movie = SampleSettings.Movie();
                movie.Id = 2000 + i;
                movie.Title = movie.Title + " " + i;
                content.Add(movie);
            }

            callback(content);
        }
    }
}
