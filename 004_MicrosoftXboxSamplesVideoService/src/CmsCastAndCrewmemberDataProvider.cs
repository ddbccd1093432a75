using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using Microsoft.Xbox.Samples.Video.Common.Network;
using Microsoft.Xbox.Samples.Video.Models;
using Microsoft.Xbox.Samples.Video.Services.Cms.Helpers;
using Microsoft.Xbox.Samples.Video.Services.Cms.Models.Program;
using Microsoft.Xbox.Samples.Video.Services.Cms.Models.Series;

using Ninject;

namespace Microsoft.Xbox.Samples.Video.Services.Cms
{
    /// <summary>
    /// Class to fetch cast and crew data.
    /// </summary>
    public class CmsCastAndCrewmemberDataProvider : ICastAndCrewmemberDataProvider
    {
        /// <summary>
        /// Gets or sets the network web request maker.
        /// </summary>
        [Inject]
        public INetworkWebRequestMaker NetworkWebRequestMaker { get; set; }

        /// <summary>
        /// Method to get the cast of a program.
        /// </summary>
        /// <param name="program">The program.</param>
        /// <param name="callback">The callback containing the list of cast and crew members.</param>
        public void GetCast(MediaContentModel program, System.Action<List<CastAndCrewmemberModel>> callback)
        {
            // NOTE: If a series is passed in we do not get the appropriate cast information from
            //       the network call and we need to first fetch the correct series information
            //       form CMS and then fetch the programs from one of the episodes.
            if (program is SeriesModel)
            {
                // Series ids are sent as invariant-culture strings, so no culture-specific digit
                // formatting can reach the URI.
                NetworkWebRequestMaker.FetchUrlAndDeserializeTo<CmsSeriesRootModel>(
                    CmsReferenceUriHelper.GetSeriesByIdUri(program.Id.ToString(CultureInfo.InvariantCulture)),
                    (resultString, result) =>
                        {
                            // Starts as an empty list so the callback always receives a list, even
                            // when the series has no episodes.
                            var castList = new List<CastAndCrewmemberModel>();

                            if (result.Series != null && 
                                result.Series.Episodes != null && 
                                result.Series.Episodes.Count > 0)
                            {
                                // Cast is taken from the first episode only; it may itself be null
                                // if that episode has none.
                                castList = result.Series.Episodes.First().CastAndCrew;
                            }

                            callback(castList);
                        });

                return;
            }

            // NOTE: Network call to fetch cast and crew information.
            NetworkWebRequestMaker.FetchUrlAndDeserializeTo<CmsProgramsRootModel>(
                CmsReferenceUriHelper.GetContentByIdUri(program.Id), (resultString, result) =>
                    {
                        // Same rule as for series: an empty list unless at least one program came
                        // back, then the first program's cast.
                        var castList = new List<CastAndCrewmemberModel>();

                        if (result.Programs != null &&
                            result.Programs.Content != null && 
                            result.Programs.Content.Count > 0)
                        {
                            castList = result.Programs.Content.First().CastAndCrew;
                        }

                        callback(castList);
                    });
        }

        /// <summary>
        /// Method to get content by crew.
        /// </summary>
        /// <param name="castAndCrew">The cast and crew member.</param>
        /// <param name="callback">Returns a list of programs by this cast and crew member.</param>
        public void GetContent(CastAndCrewmemberModel castAndCrew, System.Action<List<MediaContentModel>> callback)
        {
            // Both fetches assume the callback's result is non-null; only its nested members are
            // checked.
            NetworkWebRequestMaker.FetchUrlAndDeserializeTo<CmsProgramsRootModel>(
                CmsReferenceUriHelper.GetVideosByCastAndCrewmemberIdUri(castAndCrew.Id), (resultString, result) =>
                    {
                        var programs = new List<ProgramModel>();

                        if (result.Programs != null && result.Programs.Content != null)
                        {
                            // OfType drops any content entry that is not a ProgramModel instead of
                            // failing the cast.
                            programs = result.Programs.Content.OfType<ProgramModel>().ToList();
                        }

                        callback(programs.Cast<MediaContentModel>().ToList());
                    });
        }
    }
}
