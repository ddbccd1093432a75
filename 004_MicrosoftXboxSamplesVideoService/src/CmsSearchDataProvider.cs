/*
 * Searches the video catalogue for a text query and returns the matching programs to a callback.
 * GetSearchResult builds a search URI from the query and lets the injected request maker fetch it
 * and deserialize it into a CmsProgramsRootModel. Only the ProgramModel items in the channel's
 * Content are kept. They are passed to the callback upcast to CoreModel.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xbox.Samples.Video.Common.Network;
using Microsoft.Xbox.Samples.Video.Models;
using Microsoft.Xbox.Samples.Video.Common;
using Microsoft.Xbox.Samples.Video.Services.Cms.Helpers;
using Microsoft.Xbox.Samples.Video.Services.Cms.Models.Program;
using Ninject;

namespace Microsoft.Xbox.Samples.Video.Services.Cms
{
    public class CmsSearchDataProvider : ISearchDataProvider
    {
        [Inject]
        public INetworkWebRequestMaker NetworkWebRequestMaker { get; set; }

        public void GetSearchResult(string query, System.Action<List<CoreModel>> callback)
        {
            this.NetworkWebRequestMaker.FetchUrlAndDeserializeTo<CmsProgramsRootModel>
                (
                    CmsReferenceUriHelper.GetSearchByQueryUri(query), 
                    delegate(string resultString, CmsProgramsRootModel result) 
                    {
                        // Starts empty, so a response with no channel or no content still reaches
                        // the callback as an empty list.
                        var programResults = new List<ProgramModel>();

                        if (result.Programs != null && result.Programs.Content != null)
                        {
                            // OfType drops any content item that is not a ProgramModel instead of
                            // throwing.
                            programResults = result.Programs.Content.OfType<ProgramModel>().ToList();
                        }

                        // Builds a new list, because a List<ProgramModel> cannot be passed where a
                        // List<CoreModel> is expected.
                        callback(
                            programResults
                            .Cast<CoreModel>()
                            .ToList());
                    }
                );
        }       
    }
}
