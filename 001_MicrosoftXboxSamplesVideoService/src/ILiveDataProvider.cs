/*
 * Callback-based queries for live channel listings. They cover every channel or a single channel,
 * current or featured programming, and programming inside a time window, which can be narrowed to
 * a range of channel indexes. Thumbnails can also be fetched for a given channel list, and every
 * result arrives as LiveChannelModel objects.
 */
using Microsoft.Xbox.Samples.Video.Models;
using System;
using System.Collections.Generic;

namespace Microsoft.Xbox.Samples.Video.Services
{
    public interface ILiveDataProvider
    {
        void GetAllProgrammingInTimeRange(DateTime programStartDateTime, DateTime programEndDateTime, Action<List<LiveChannelModel>> callback);

        void GetProgrammingInTimeRangeByChannelRange(DateTime programStartDateTime, DateTime programEndDateTime, int channelStartIndex, int channelEndIndex, Action<List<LiveChannelModel>> callback);

        void GetThumbnailForChannels(List<LiveChannelModel> channels, Action<List<LiveChannelModel>> callback);

        void GetChannels(Action<List<LiveChannelModel>> callback);

        void GetSingleChannel(LiveChannelModel channel, Action<LiveChannelModel> callback);

        void GetAllCurrentProgramming(Action<List<LiveChannelModel>> callback);

        void GetFeaturedPrograms(Action<List<LiveChannelModel>> callback);
    }
}
