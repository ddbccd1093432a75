namespace Microsoft.Xbox.Samples.Video.Models
{
    using System.Xml.Serialization;

    /// <summary>
    /// An episode of a series.
    /// </summary>
    public abstract class EpisodeModel : ProgramModel
    {
        /// <summary>
        /// Gets or sets the episode number.
        /// </summary>
        [XmlIgnore]
        public abstract int Number { get; set; }

        /// <summary>
        /// Gets or sets the name of the series.
        /// </summary>
        [XmlIgnore]
        public abstract string SeriesName { get; set; }

        /// <summary>
        /// Gets or sets the season number.
        /// </summary>
        [XmlIgnore]
        public abstract int SeasonNumber { get; set; }
    }
}
