/*
 * Builds a Uri for each kind of content model (program, live program, series, episode, and cast or
 * crew member) and returns it synchronously.
 */
using Microsoft.Xbox.Samples.Video.Common;
using Microsoft.Xbox.Samples.Video.Models;
using System;

namespace Microsoft.Xbox.Samples.Video.Services
{
    public interface ISocialLinkProvider
    {
        Uri GetProgramUri(ProgramModel model);

        Uri GetLiveProgramUri(LiveProgramModel model);

        Uri GetSeriesUri(SeriesModel model);

        Uri GetEpisodeUri(EpisodeModel model);

        Uri GetCastUri(CastAndCrewmemberModel model);
    }
}
