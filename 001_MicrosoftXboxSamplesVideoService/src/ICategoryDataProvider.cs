namespace Microsoft.Xbox.Samples.Video.Services
{
    using System;
    using System.Collections.Generic;
    using Microsoft.Xbox.Samples.Video.Models;

    /// <summary>
    /// ICategoryDataProvider Interface
    /// </summary>
    public interface ICategoryDataProvider
    {
        /// <summary>
        /// Gets videos
        /// </summary>
        /// <param name="category">Category.</param>
        /// <param name="callback">Callback.</param>
        void GetVideos(CategoryModel category, Action<List<MediaContentModel>> callback);

        /// <summary>
        /// Gets all videos.
        /// </summary>
        /// <param name="callback">returns AllCategoryModel Object.</param>
        void GetAll(Action<List<CategoryModel>> callback);

        /// <summary>
        /// Gets the type of the first custom.
        /// </summary>
        /// <value>The type of the first custom.</value>
        string FirstCustomName { get; }

        /// <summary>
        /// Gets the type of the second custom.
        /// </summary>
        /// <value>The type of the second custom.</value>
        string SecondCustomName { get; }
    }
}
