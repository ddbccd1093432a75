using System;
using System.Collections.Generic;
using Microsoft.Xbox.Samples.Video.Common;
using Microsoft.Xbox.Samples.Video.Models;
using Microsoft.Xbox.Samples.Video.Services.Sample.Models;

namespace Microsoft.Xbox.Samples.Video.Services.Sample
{
    /// <summary>
    /// Sample implementation of methods for getting data about videos in the Service.
    /// </summary>
    public class SampleVideosDataProvider : IVideosDataProvider
    {
        /// <summary>
        /// Gets the set of videos to be displayed in the featured area asynchronously.
        /// </summary>
        /// <param name="callback">The action to call when the asynchronous request succeeds.</param>
        public void GetFeaturedVideos(Action<List<MediaContentModel>> callback)
        {
            // Unlike the other providers, these methods do not check for a null callback, so
            // passing null throws NullReferenceException once the list is built.
            int resultPageSize = Settings.ResultsPageSize;
            List<MediaContentModel> featuredVideos = new List<MediaContentModel>();

            // Each pass adds an episode and then a movie; the series is added only on the first
            // pass, so a page size of n gives 2n + 1 items with the series at index 2.
            for (int i = 0; i < resultPageSize; i++)
            {
                SampleEpisodeModel episode = SampleSettings.Episode();
                episode.Id = 3000 + i;
                episode.Title = episode.Title + " " + i;
                featuredVideos.Add(episode);

                SampleMovieModel movie = SampleSettings.Movie();
                movie.Id = 2000 + i;
                movie.Title = movie.Title + " " + i;

                featuredVideos.Add(movie);

                // When ResultsPageSize is zero the loop never runs, so the series is left out and
                // the list comes back empty.
                if (i == 0)
                {
                    featuredVideos.Add(SampleSettings.Series());
                }
            }

            callback(featuredVideos);
        }

        /// <summary>
        /// Gets the set of videos for the featured rotator.
        /// </summary>
        /// <param name="callback">The action to call when the asynchronous request succeeds.</param>
        public void GetFeaturedRotatorVideos(Action<List<MediaContentModel>> callback)
        {
            // The rotator always gets four episodes with ids 3000 to 3003, whatever
            // ResultsPageSize is set to.
            int resultPageSize = 4;
            List<MediaContentModel> featuredVideos = new List<MediaContentModel>();

            for (int i = 0; i < resultPageSize; i++)
            {
                SampleEpisodeModel episode = SampleSettings.Episode();
                episode.Id = 3000 + i;
                episode.Title = episode.Title + " " + i;

                featuredVideos.Add(episode);
            }

            callback(featuredVideos);
        }

        /// <summary>
        /// Gets the set of featured videos episodes.
        /// </summary>
        /// <param name="callback">The callback to execute after data is received.</param>
        public void GetFeaturedEpisodes(Action<List<MediaContentModel>> callback)
        {
            // This method builds the same four episodes as the rotator, so both lists share ids
            // 3000 to 3003.
            int resultPageSize = 4;
            List<MediaContentModel> featuredVideos = new List<MediaContentModel>();

            for (int i = 0; i < resultPageSize; i++)
            {
                SampleEpisodeModel episode = SampleSettings.Episode();
                episode.Id = 3000 + i;
                episode.Title = episode.Title + " " + i;
                featuredVideos.Add(episode);
            }

            callback(featuredVideos);
        }
    }
}
