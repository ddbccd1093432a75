namespace Microsoft.Xbox.Samples.Video.Services
{
    using System;
    using Microsoft.Xbox.Samples.Video.Models;

    /// <summary>
    /// IBookmarkDataRepository interface
    /// </summary>
    public interface IBookmarkDataRepository
    {
        /// <summary>
        /// Save a bookmark item to the data repository.
        /// </summary>
        /// <param name="contentModel">Watch list model</param>
        void AddBookmark(MediaContentModel contentModel);

        /// <summary>
        /// Delete an item from bookmarks
        /// </summary>
        /// <param name="contentModel">Watch list model</param>
        void RemoveBookmark(MediaContentModel contentModel);

        /// <summary>
        /// Save a bookmark data to the data repository.
        /// </summary>
        /// <param name="castAndCrewmemberModel">Cast for favorite</param>
        void AddBookmark(CastAndCrewmemberModel castAndCrewmemberModel);

        /// <summary>
        /// Delete cast favorite data.
        /// </summary>
        /// <param name="castAndCrewmemberModel">Cast and crew member model to be deleted.</param>
        void RemoveBookmark(CastAndCrewmemberModel castAndCrewmemberModel);
 
        /// <summary>
        /// judge whether the content is already bookmarked.
        /// </summary>
        /// <param name="contentModel">contentItem</param>
        /// <returns>bool</returns>
        bool IsBookmarked(MediaContentModel contentModel);

        /// <summary>
        /// Get bookmarked media content for all users.
        /// </summary>
        /// <param name="actionToInvokeWhenResultIsAvailable"> media content model.</param>
        void GetBookmarkedContentForAllUsers(Action<MediaContentModel> actionToInvokeWhenResultIsAvailable);
    }
}
