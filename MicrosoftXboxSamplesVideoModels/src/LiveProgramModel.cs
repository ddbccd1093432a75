namespace Microsoft.Xbox.Samples.Video.Models
{
    using System;
    using System.Xml.Serialization;

    /// <summary>
    /// A programme on a live channel.
    /// </summary>
    public abstract class LiveProgramModel : ProgramModel
    {
        /// <summary>
        /// Gets or sets the subtitle.
        /// </summary>
        [XmlIgnore]
        public abstract string Subtitle { get; set; }

        /// <summary>
        /// Gets or sets the start time.
        /// </summary>
        [XmlIgnore]
        public abstract DateTime StartDateTime { get; set; }

        /// <summary>
        /// Gets the start time as shown in the guide.
        /// </summary>
        [XmlIgnore]
        public abstract string StartDateTimeString { get; }

        /// <summary>
        /// Gets or sets a value indicating whether the programme came from the featured list.
        /// </summary>
        [XmlIgnore]
        public abstract bool IsFromFeatured { get; set; }

        /// <summary>
        /// Gets or sets the publication date.
        /// </summary>
        [XmlIgnore]
        public abstract DateTime PublicationDate { get; set; }
    }
}
