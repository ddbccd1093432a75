using System.Collections;
using System.Collections.Generic;
using Microsoft.Xbox.Samples.Video.Models;

namespace Microsoft.Xbox.Samples.Video.Services.Messages
{
    /// <summary>
    /// Payload for the more overflow page: a title plus an untyped list, so readers must know the
    /// element type the sender put in.
    /// </summary>
    public class MorePageData
    {
        /// <summary>
        /// Gets or sets the name of the home overflow.
        /// </summary>
        /// <value>The overflow title.</value>
        public string MoreOverflowTitle { get; set;}

        /// <summary>
        /// Gets or sets the list.
        /// </summary>
        /// <value>The list.</value>
        public IList List { get; set;}
    }
}
