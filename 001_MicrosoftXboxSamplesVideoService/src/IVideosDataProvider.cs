/*
 * Fetches featured videos and featured rotator videos as MediaContentModel lists, each delivered
 * through a callback.
 */
using Microsoft.Xbox.Samples.Video.Common;
using Microsoft.Xbox.Samples.Video.Models;
using System;
using System.Collections.Generic;

namespace Microsoft.Xbox.Samples.Video.Services
{
    public interface IVideosDataProvider
    {
        void GetFeaturedVideos(Action<List<MediaContentModel>> callback);

        void GetFeaturedRotatorVideos(Action<List<MediaContentModel>> callback);
    }
}
