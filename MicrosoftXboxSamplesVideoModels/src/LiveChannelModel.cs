namespace Microsoft.Xbox.Samples.Video.Models
{
    using System;
    using System.Collections.Generic;
    using System.Xml.Serialization;

    /// <summary>
    /// A live channel and its programmes.
    /// </summary>
    public abstract class LiveChannelModel
    {
        /// <summary>
        /// Gets or sets the position in the channel list.
        /// </summary>
        [XmlIgnore]
        public abstract int Index { get; set; }

        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        [XmlIgnore]
        public abstract int Id { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        [XmlIgnore]
        public abstract string Name { get; set; }

        /// <summary>
        /// Gets or sets the short name.
        /// </summary>
        [XmlIgnore]
        public abstract string NameAbbreviation { get; set; }

        /// <summary>
        /// Gets or sets the logo.
        /// </summary>
        [XmlIgnore]
        public abstract Uri Logo { get; set; }

        /// <summary>
        /// Gets or sets the address of the live stream.
        /// </summary>
        [XmlIgnore]
        public abstract Uri LiveStream { get; set; }

        /// <summary>
        /// Gets or sets the thumbnails.
        /// </summary>
        [XmlIgnore]
        public abstract List<Uri> Thubmnails { get; set; }

        /// <summary>
        /// Gets or sets the programmes.
        /// </summary>
        [XmlIgnore]
        public abstract List<LiveProgramModel> Programs { get; set; }

        /// <summary>
        /// Gets or sets the channel number.
        /// </summary>
        [XmlIgnore]
        public abstract int Number { get; set; }
    }
}
