namespace Microsoft.Xbox.Samples.Video.Services
{
    using System;
    using System.Collections.Generic;
    using Microsoft.Xbox.Samples.Video.Models;

    /// <summary>
    /// ICastAndCrewmemberDataProvider Interface
    /// </summary>
    public interface ICastAndCrewmemberDataProvider
    {
        /// <summary>
        /// Gets the cast from a particular program
        /// </summary>
        /// <param name="program">MediaContentModel</param>
        /// <param name="callback">returns model object with cast and crew list and image urls</param>
        void GetCast(MediaContentModel program, Action<List<CastAndCrewmemberModel>> callback);

        /// <summary>
        /// Get content that a particular cast has played in
        /// </summary>
        /// <param name="castAndCrew"> Cast according to which we want the result</param>
        /// <param name="callback"> videos that a cast has played in </param>
        void GetContent(CastAndCrewmemberModel castAndCrew, Action<List<MediaContentModel>> callback);
    }
}
