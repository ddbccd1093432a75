namespace Microsoft.Xbox.Samples.Video.Services.Sample.Models
{
    using System;

    using Microsoft.Xbox.Samples.Video.Models;

    /// <summary>
    /// Records a user's visit to a content item, keyed by ContentId, with enough display data to
    /// list it without loading the content.
    /// </summary>
    public class SampleBookmarkModel : CoreModel
    {
        /// <summary>
        /// Gets or sets id.
        /// </summary>
        public int Id
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets content id.
        /// </summary>
        public int ContentId
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets last visited date.
        /// </summary>
        public DateTime LastVisited
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets title.
        /// </summary>
        public string Title
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets high definition flag.
        /// </summary>
        public bool HighDef
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets parental rating.
        /// </summary>
        public string ParentalRating
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets thumbnail.
        /// </summary>
        public Uri Thumbnail
        {
            get;
            set;
        }

        /// <summary>
        /// Copied from the content when the bookmark is made, so it does not follow later rating
        /// changes.
        /// </summary>
        public double StarRating
        {
            get;
            set;
        }
    }
}
