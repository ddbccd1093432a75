/*
 * Parental control contract with a global disable switch, a hook to allow live programs, async and
 * sync accessibility checks, and FilterRestricted overloads. Those overloads handle lists and
 * sequences of media or of any ProgramModel subtype. The sync check yields a
 * ContentRatingFilterType rather than a bool.
 */
using Microsoft.Xbox.Samples.Video.Models;

using System;
using System.Collections.Generic;

namespace Microsoft.Xbox.Samples.Video.Services.ParentalControl
{
    /// <summary>
    /// Result of CheckContentAccessibility, with three levels ranging from None to Filtered.
    /// </summary>
    public enum ContentRatingFilterType
    {
        None,
        Obfuscated,
        Filtered
    }

    public interface IParentalControlService
    {
        bool ParentalControlsDisabled { get; set; }

        void AddProgramToLiveAllowedLivePrograms(LiveProgramModel program);

        void CheckPlaybackContentAccessibility(ProgramModel programModel, Action<bool> callback);

        ContentRatingFilterType CheckContentAccessibility(ProgramModel programModel);

        IEnumerable<MediaContentModel> FilterRestricted(IEnumerable<MediaContentModel> modelList);

        List<MediaContentModel> FilterRestricted(List<MediaContentModel> modelList);

        List<T> FilterRestricted<T>(List<T> modelList) where T : ProgramModel;

        IEnumerable<T> FilterRestricted<T>(IEnumerable<T> modelList) where T : ProgramModel;
    }
}
