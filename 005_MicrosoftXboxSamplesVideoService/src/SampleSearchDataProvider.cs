/*
 * Search provider that builds results from sample templates instead of querying any store. Each
 * result is a sample movie, episode, series or cast member whose title or name embeds the query
 * text. The call finishes synchronously by handing the whole list to the callback.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Microsoft.Xbox.Samples.Video.Models;
using Microsoft.Xbox.Samples.Video.Services.Sample.Models;

namespace Microsoft.Xbox.Samples.Video.Services.Sample
{
    /// <summary>
    /// Sample implementation of search-related data fetching methods.
    /// </summary>
    public class SampleSearchDataProvider : ISearchDataProvider
    {
        /// <summary>
        /// Returns the result for specified query.
        /// </summary>
        /// <param name="query">Query to search.</param>
        /// <param name="callback">Result callback.</param>
        public void GetSearchResult(string query, Action<List<CoreModel>> callback)
        {
            // Nine results in a fixed order and mix, whatever the query: three movies, two
            // episodes, two series and two cast members.
            List<CoreModel> results = new List<CoreModel>()
            {
                this.GetSampleMovie(query),
                this.GetSampleEpisode(query),
                this.GetSampleSeries(query),
                this.GetSampleCastAndCrewmember(query),
                this.GetSampleCastAndCrewmember(query),
                this.GetSampleMovie(query),
                this.GetSampleMovie(query),
                this.GetSampleSeries(query),
                this.GetSampleEpisode(query)
            };

            callback(results);
        }

        private SampleMovieModel GetSampleMovie(string query)
        {
            var sampleMovie = SampleSettings.Movie();
            // The invariant culture keeps the formatting fixed. A query of "space" gives "space
            // sample movie", and a null query gives " sample movie".
            sampleMovie.Title = String.Format(CultureInfo.InvariantCulture, "{0} sample movie", query);
            sampleMovie.Thumbnail = new Uri("http://media.example/xbx360/thumbnails/bbb-poster.png");
            return sampleMovie;
        }

        private SampleEpisodeModel GetSampleEpisode(string query)
        {
            var sampleEpisode = SampleSettings.Episode();
            sampleEpisode.Title = String.Format(CultureInfo.InvariantCulture, "{0} sample episode", query);
            // Episodes take their thumbnail as a string through ThumbnailValue, while the other
            // models take a Uri on Thumbnail.
            sampleEpisode.ThumbnailValue = "http://media.example/xbx360/thumbnails/ASOE1006041100040237_002_l.jpg";
            return sampleEpisode;
        }

        private SampleSeriesModel GetSampleSeries(string query)
        {
            var sampleSeries = SampleSettings.Series();
            sampleSeries.Title = String.Format(CultureInfo.InvariantCulture, "{0} sample series", query);
            sampleSeries.Thumbnail = new Uri("http://media.example/xbx360/thumbnails/ASOE1006161100040899_005_l.jpg");
            return sampleSeries;
        }

        private SampleCastAndCrewmemberModel GetSampleCastAndCrewmember(string query)
        {
            // Despite its name, this variable holds a cast member, and the query text goes into
            // its Name rather than a Title.
            var sampleMovie = SampleSettings.CastAndCrewmember();
            sampleMovie.Name = String.Format(CultureInfo.InvariantCulture, "{0} sample cast", query);
            sampleMovie.Thumbnail = new Uri("http://media.example/xbx360/thumbnails/cast1.jpg");
            return sampleMovie;
        }
    }
}
