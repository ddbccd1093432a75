/*
 * Loads live-channel schedules from the CMS service for a time window and a range of channel
 * indexes. Before the callback runs, it can rewrite the start times of each channel's first three
 * programs. GetAllProgrammingInTimeRange and GetAllCurrentProgramming both go through
 * GetProgrammingInTimeRangeByChannelRange for channels 0 to MaxChannelIndex. The deserialized
 * reply then goes to ManipulateStartTimeOfResults, which is the step that calls the callback.
 * Every other interface method throws NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xbox.Samples.Video.Common.Network;
using Microsoft.Xbox.Samples.Video.Models;
using Microsoft.Xbox.Samples.Video.Services.Cms.Helpers;
using Microsoft.Xbox.Samples.Video.Services.Cms.Models.Live;
using Ninject;

namespace Microsoft.Xbox.Samples.Video.Services.Cms
{
    public class CmsLiveDataProvider : ILiveDataProvider
    {
        private const int MaxDaysOfScheduleData = 30;
        /// <summary>
        /// The upper index used by the "all" methods; together with start index 0 this gives a
        /// count of 101 channels.
        /// </summary>
        private const int MaxChannelIndex = 100;

        [Inject]
        public INetworkWebRequestMaker NetworkWebRequestMaker { get; set; }

        public void GetAllProgrammingInTimeRange(DateTime programStartDateTime, DateTime programEndDateTime, Action<List<LiveChannelModel>> callback)
        {
            this.GetProgrammingInTimeRangeByChannelRange(programStartDateTime, programEndDateTime, 0, MaxChannelIndex, callback);
        }

        public void GetThumbnailForChannels(List<LiveChannelModel> channels, Action<List<LiveChannelModel>> callback)
        {
            throw new NotSupportedException();
        }

        public void GetChannels(Action<List<LiveChannelModel>> callback)
        {
            throw new NotSupportedException();
        }

        public void GetProgramsForChannel(List<LiveChannelModel> channels, Action<List<LiveChannelModel>> callback)
        {
            throw new NotSupportedException();
        }

        public void GetSingleChannel(LiveChannelModel channel, Action<LiveChannelModel> callback)
        {
            throw new NotSupportedException();
        }

        public void GetAllCurrentProgramming(Action<List<LiveChannelModel>> callback)
        {
            // The window is 20 seconds from the local current time. DateTime.Now is read twice, so
            // the end is measured from a slightly later moment than the start.
            GetProgrammingInTimeRangeByChannelRange(DateTime.Now, DateTime.Now.AddSeconds(20), 0, MaxChannelIndex, callback);
        }

        public void GetFeaturedPrograms(Action<List<LiveChannelModel>> callback)
        {
            throw new NotSupportedException();
        }

        public void GetProgrammingInTimeRangeByChannelRange(DateTime programStartDateTime, DateTime programEndDateTime, int channelStartIndex, int channelEndIndex, Action<List<LiveChannelModel>> callback)
        {
            // The helper takes a start and a count, and both ends of the range are included. For
            // example, indexes 10 to 30 become start 10 and count 21.
            Uri uri = CmsReferenceUriHelper.GetLiveChannelsUri(channelStartIndex, channelEndIndex - channelStartIndex + 1, programStartDateTime, programEndDateTime);
            this.NetworkWebRequestMaker.FetchUrlAndDeserializeTo<CmsLiveRootModel>(uri, (resultString, result) =>
                {
                    // The requested start time is passed on, not a time from the reply, so any
                    // correction is based on what the caller asked for.
                    ManipulateStartTimeOfResults(programStartDateTime, result.Channels.Cast<LiveChannelModel>().ToList(), callback);
                });
        }

        /// <summary>
        /// If CmsSettings.IsLiveProgramStartTimeCorrected is false, the list passes through
        /// unchanged. Otherwise, for each channel, program 0 is moved to the top of the hour of
        /// startDateTime, and programs 1 and 2 follow back to back. Example: a start of 14:37 and a
        /// 45-minute program 0 give 14:00 for program 0 and 14:45 for program 1. Program 2 then
        /// starts at 14:45 plus the length of program 1. Programs after the third keep their times,
        /// and the callback runs in both cases.
        /// </summary>
        private void ManipulateStartTimeOfResults(DateTime startDateTime, List<LiveChannelModel> results, Action<List<LiveChannelModel>> callback)
        {
            if (CmsSettings.IsLiveProgramStartTimeCorrected)
            {
                foreach (var result in results)
                {
                    LiveProgramModel liveProgram1 = null;
                    if (result.Programs.Count > 0)
                    {
                        // A direct cast throws InvalidCastException for an entry that is not a
                        // LiveProgramModel; a null entry stays null and is skipped.
                        liveProgram1 = (LiveProgramModel)result.Programs[0];
                   
                        if (liveProgram1 != null)
                        {
                            // Date plus Hour drops the minutes and seconds, so 14:37:12 becomes
                            // 14:00:00 on the same day.
                            liveProgram1.StartDateTime = startDateTime.Date.AddHours(startDateTime.Hour);
                        }
                    }
                    
                    LiveProgramModel liveProgram2 = null;
                    if (result.Programs.Count > 1)
                    {
                        liveProgram2 = (LiveProgramModel)result.Programs[1];
                    
                        // Program 1 is moved only when program 0 was present, since its new start
                        // is built from program 0's start.
                        if (liveProgram2 != null && liveProgram1 != null)
                        {
                            liveProgram2.StartDateTime = liveProgram1.StartDateTime.AddTicks(liveProgram1.Duration.Ticks);
                        }
                    }
                    
                    LiveProgramModel liveProgram3 = null;
                    if (result.Programs.Count > 2)
                    {
                        liveProgram3 = (LiveProgramModel)result.Programs[2];
                    
                        if (liveProgram3 != null && liveProgram1 != null && liveProgram2 != null)
                        {
                            // The sum of both durations from program 0's start matches program 1's
                            // new start plus its duration.
                            liveProgram3.StartDateTime = liveProgram1.StartDateTime.AddTicks(liveProgram1.Duration.Ticks).AddTicks(liveProgram2.Duration.Ticks);
                        }
                    }
                }
            }

            callback(results);
        }
    }
}
