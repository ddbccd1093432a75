/*
 * Tracks a resume position and a completed flag for each program, with separate set, remove and
 * get operations for each.
 */
using Microsoft.Xbox.Samples.Video.Models;
using System;

namespace Microsoft.Xbox.Samples.Video.Services
{
    public interface IPlaybackProgressDataRepository
    {
        void SetProgress(ProgramModel program, TimeSpan position);

        void RemoveProgress(ProgramModel program);

        TimeSpan GetProgress(ProgramModel program);

        void SetCompleted(ProgramModel program);

        void RemoveCompleted(ProgramModel program);

        bool GetCompleted(ProgramModel program);
    }
}
