using System.Collections.Generic;
using System.Linq;
using Microsoft.Xbox.Samples.Video.Common.Network;
using Microsoft.Xbox.Samples.Video.Models;
using Microsoft.Xbox.Samples.Video.Services.Cms.Helpers;
using Microsoft.Xbox.Samples.Video.Services.Cms.Models.Category;
using Microsoft.Xbox.Samples.Video.Services.Cms.Models.Program;
using Microsoft.Xbox.Samples.Video.Services.Cms.Models.Series;
using Ninject;

namespace Microsoft.Xbox.Samples.Video.Services.Cms
{
    /// <summary>
    /// Loads episode lists from the series feed; every method reports through a callback, not a
    /// return value.
    /// </summary>
    public class CmsEpisodeDataProvider : IEpisodeDataProvider
    {
        [Inject]
        public INetworkWebRequestMaker NetworkWebRequestMaker { get; set; }

        /// <summary>
        /// Calls callback with the most recent episode available for the parameter series.
        /// </summary>
        /// <param name="series">The series we'd like to retrieve the most recent episode for.</param>
        /// <param name="callback">The callback called with the most recent episode for the given series.</param>
        public void GetMostRecentEpisode(SeriesModel series, System.Action<EpisodeModel> callback, System.Func<EpisodeModel, bool> isParentalControlAccessible)
        {
            this.NetworkWebRequestMaker.FetchUrlAndDeserializeTo<CmsSeriesRootModel>
                (
                    CmsReferenceUriHelper.GetSeriesByIdUri(series.Id.ToString(System.Globalization.CultureInfo.InvariantCulture)), 
                    delegate(string resultString, CmsSeriesRootModel result) 
                    {
                        // When nothing is accessible or the series is missing, the callback is
                        // never called, so callers must not wait on it.
                        if ( result.Series != null && result.Series.Episodes != null)
                        {
                            // Newest first: the latest season, then the highest episode number in
                            // it. Number maps unparseable values to 1, so such episodes sort
                            // alongside episode 1.
                            foreach (var episode in result.Series.Episodes.OrderByDescending(e => e.SeasonNumber).ThenByDescending(e => e.Number))
                            {
                                if (isParentalControlAccessible(episode))
                                {
                                    callback(episode);

                                    // Stops after the first episode allowed by parental controls,
                                    // so the callback runs at most once.
                                    break;
                                }
                            }
                        }
                    }                    
                );                        
        }

        /// <summary>
        /// Calls callback with the specified number of episodes of the series specified, up to the limit given. 
        /// </summary>
        /// <param name="series">The series to get episodes from</param>
        /// <param name="maxEpisodesToReturn">The maximum number of episodes to return.</param>
        /// <param name="callback">A callback called with the episodes.</param>
        public void GetEpisodes(SeriesModel series, int maxEpisodesToReturn, System.Action<List<EpisodeModel>> callback)
        {                      
            // Zero means no limit; 999999 is large enough that Take returns every episode.
            // Negative values are passed through and Take then returns none.
            if (maxEpisodesToReturn.Equals(0))
            {
                maxEpisodesToReturn = 999999;
            }

            this.NetworkWebRequestMaker.FetchUrlAndDeserializeTo<CmsSeriesRootModel>
                (
                    CmsReferenceUriHelper.GetSeriesByIdUri(series.Id.ToString(System.Globalization.CultureInfo.InvariantCulture)),
                    delegate(string resultString, CmsSeriesRootModel result)
                    {
                        // A missing series yields one placeholder episode titled "No Such Episode"
                        // instead of an empty list, so callers always receive at least one item.
                        List<EpisodeModel> episodes = new List<EpisodeModel>() { new CmsEpisodeModel { Title = "No Such Episode" } };

                        if (result.Series != null && result.Series.Episodes != null)
                        {
                            episodes = result.Series.Episodes
                                            .OrderBy(e => e.Number)
                                            .Take(maxEpisodesToReturn)
                                            .ToList();
                        }

                        callback(episodes);
                    }
                );
        }

        /// <summary>
        /// Calls callback with the given episode(s) from the series specified, if they are exist.
        /// </summary>
        /// <param name="program">The program to get episodes for.</param>
        /// <param name="callback">A callback called with the episodes.</param>
        public void GetEpisodes(ProgramModel program, System.Action<List<EpisodeModel>> callback)
        {
            this.NetworkWebRequestMaker.FetchUrlAndDeserializeTo<CmsSeriesRootModel>
                (
                    CmsReferenceUriHelper.GetSeriesByIdUri(((CmsEpisodeModel)program).SeriesId.ToString(System.Globalization.CultureInfo.InvariantCulture)),
                    delegate(string resultString, CmsSeriesRootModel result)
                    {
                        List<EpisodeModel> episodes = new List<EpisodeModel>() { new CmsEpisodeModel { Title = "No Such Episode" } };

                        if (result.Series != null && result.Series.Episodes != null)
                        {
                            // Returns every episode in feed order, without sorting or a limit.
                            episodes = result.Series.Episodes.ToList();
                        }

                        callback(episodes);
                    }
                );
        }

        /// <summary>
        /// Calls callback with the episodes of the given cast and crewmember.
        /// </summary>
        /// <param name="cast">The cast and crewmember to get episodes for.</param>
        /// <param name="callback">A callback called with the episodes.</param>
        public void GetEpisodes(CastAndCrewmemberModel cast, System.Action<List<EpisodeModel>> callback)
        {
            this.NetworkWebRequestMaker.FetchUrlAndDeserializeTo<CmsProgramsRootModel>
                (
                    CmsReferenceUriHelper.GetVideosByCastAndCrewmemberIdUri(cast.Id),
                    delegate(string resultString, CmsProgramsRootModel result) 
                    {
                        List<EpisodeModel> episodes = new List<EpisodeModel>();

                        // The null check is on Episodes but Content is then enumerated, so the two
                        // must be present together.
                        if (result.Programs != null && result.Programs.Episodes != null)
                        {
                            episodes = result.Programs.Content.OfType<EpisodeModel>().ToList();
                        }

                        callback(episodes);
                    }
                );
        }
    }
}
