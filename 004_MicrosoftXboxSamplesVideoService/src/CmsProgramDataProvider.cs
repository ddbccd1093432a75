/*
 * Looks up one program by numeric id on the CMS service and passes the first content item of the
 * reply, or null, to the callback. Request failures go to actionOnException.
 */
using System;
using System.Linq;
using Microsoft.Xbox.Samples.Video.Common.Network;
using Microsoft.Xbox.Samples.Video.Models;
using Microsoft.Xbox.Samples.Video.Services.Cms.Helpers;
using Microsoft.Xbox.Samples.Video.Services.Cms.Models.Program;
using Microsoft.Xbox.Samples.Video.Services.Cms.Models.Series;
using Ninject;

namespace Microsoft.Xbox.Samples.Video.Services.Cms
{
    public class CmsProgramDataProvider : IProgramDataProvider
    {
        [Inject]
        public INetworkWebRequestMaker NetworkWebRequestMaker { get; set; }

        public void GetDeepLinkedProgram(int id, Action<MediaContentModel> callback, Action<Exception> actionOnException)
        {
            Uri uri = CmsReferenceUriHelper.GetContentByIdUri(id);
            NetworkWebRequestMaker.FetchUrlAndDeserializeTo<CmsProgramsRootModel>(uri, (resultString, result) =>
                {
                    // Content lists episodes, then movies, then series, so an episode wins if the
                    // reply has one. With no programs element, or empty content, null is passed.
                    MediaContentModel media = result.Programs != null ? result.Programs.Content.FirstOrDefault() : null;
                    callback(media);
                }, actionOnException, false);
        }
    }
}
