using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xbox.Samples.Video.Common;
using Microsoft.Xbox.Samples.Video.Models;
using Microsoft.Xbox.Samples.Video.Services.Sample.Models;

namespace Microsoft.Xbox.Samples.Video.Services.Sample
{
    /// <summary>
    /// The sample episode data provider.
    /// </summary>
    public class SampleEpisodeDataProvider : IEpisodeDataProvider
    {
        /// <summary>
        /// Gets the most recent episode for a given series.
        /// </summary>
        /// <param name="series">The series to search.</param>
        /// <param name="callback">The callback to invoke when episode is found.</param>
        /// <param name="isParentalControlAccessible">The callback to check the episode's parental control.</param>
        public void GetMostRecentEpisode(SeriesModel series, Action<EpisodeModel> callback, Func<EpisodeModel, bool> isParentalControlAccessible)
        {
            SampleEpisodeModel episode = SampleSettings.Episode();

            // Results must respect parental control
            if (isParentalControlAccessible(episode))
            {
                callback(episode);
            }
        }

        /// <summary>
        /// Gets a list of episodes for a given TV series.
        /// </summary>
        /// <param name="series">The TV series for which to get the list of episodes.</param>
        /// <param name="maxEpisodesToReturn">The maximum number of episodes to retrieve.</param>
        /// <param name="callback">Action to perform when the request is completed.</param>
        public void GetEpisodes(SeriesModel series, int maxEpisodesToReturn, Action<List<EpisodeModel>> callback)
        {
            // The series argument is ignored, and every series gets the same generated episodes.
            List<EpisodeModel> sampleEpisodes = GetSampleEpisodes(maxEpisodesToReturn);

            callback(sampleEpisodes);
        }

        /// <summary>
        /// Gets the list of episodes for the given season and program.
        /// </summary>
        /// <param name="program">The program for which to get the episodes.</param>
        /// <param name="callback">The callback to invoke when the request is completed.</param>
        public void GetEpisodes(ProgramModel program, Action<List<EpisodeModel>> callback)
        {
            List<EpisodeModel> sampleEpisodes = null;

            // Program and cast lookups always return ten episodes, with ids 3000 to 3009.
            sampleEpisodes = GetSampleEpisodes(10);

            callback(sampleEpisodes);
        }

        /// <summary>
        /// Gets a list of episodes that feature the specified cast member.
        /// </summary>
        /// <param name="cast">The cast for which to get the episodes.</param>
        /// <param name="callback">A action to perform when the request is completed.</param>
        public void GetEpisodes(CastAndCrewmemberModel cast, Action<List<EpisodeModel>> callback)
        {
            List<EpisodeModel> sampleEpisodes = GetSampleEpisodes(10);

            callback(sampleEpisodes);
        }

        /// <summary>
        /// Retrieves specified number of sample episodes. 
        /// </summary>
        /// <param name="maxEpisodesToReturn">Number of sample episodes to return.</param>
        /// <returns>The sample episdes.</returns>
        private List<EpisodeModel> GetSampleEpisodes(int maxEpisodesToReturn)
        {
            List<SampleEpisodeModel> sampleEpisodes = new List<SampleEpisodeModel>();
            // A zero or negative maximum gives an empty list; ids begin at 3000, so a count of 3
            // gives 3000, 3001 and 3002.
            for (int i = 0; i < maxEpisodesToReturn; i++)
            {    
                SampleEpisodeModel sampleEpisode = SampleSettings.Episode();
                sampleEpisode.Id = 3000 + i;
                sampleEpisode.Title = sampleEpisode.Title + " " + i;
                sampleEpisodes.Add(sampleEpisode);
            }

            return sampleEpisodes.Cast<EpisodeModel>().ToList();
        }         
    }
}
