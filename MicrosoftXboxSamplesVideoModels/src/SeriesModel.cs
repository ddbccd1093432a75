namespace Microsoft.Xbox.Samples.Video.Models
{
    using System.Collections.Generic;
    using System.Xml.Serialization;

    /// <summary>
    /// A series of episodes.
    /// </summary>
    public abstract class SeriesModel : MediaContentModel
    {
        /// <summary>
        /// Gets or sets the number of seasons.
        /// </summary>
        [XmlIgnore]
        public abstract int SeasonCount { get; set; }

        /// <summary>
        /// Gets or sets the number of episodes.
        /// </summary>
        [XmlIgnore]
        public abstract int EpisodeCount { get; set; }

        /// <summary>
        /// Gets or sets the episodes.
        /// </summary>
        [XmlIgnore]
        public abstract List<EpisodeModel> Episodes { get; set; }
    }
}
