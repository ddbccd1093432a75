/*
 * Callback-based episode queries that return the most recent episode of a series, or episode lists
 * for a series, a program or a cast member.
 */
using Microsoft.Xbox.Samples.Video.Models;
using System;
using System.Collections.Generic;

namespace Microsoft.Xbox.Samples.Video.Services
{
    public interface IEpisodeDataProvider
    {
        /// <summary>
        /// The caller supplies the parental-control accessibility test as a predicate over each
        /// episode.
        /// </summary>
        void GetMostRecentEpisode(SeriesModel series, Action<EpisodeModel> callback, Func<EpisodeModel, bool> isParentalControlAccessible);

        void GetEpisodes(SeriesModel series, int maxEpisodesToReturn, Action<List<EpisodeModel>> callback);

        void GetEpisodes(ProgramModel program, Action<List<EpisodeModel>> callback);

        void GetEpisodes(CastAndCrewmemberModel cast, Action<List<EpisodeModel>> callback);
    }
}
