namespace Microsoft.Xbox.Samples.Video.Models
{
    using System;
    using System.Xml.Serialization;

    /// <summary>
    /// A member of the cast or crew.
    /// </summary>
    public abstract class CastAndCrewmemberModel : CoreModel
    {
        /// <summary>
        /// Gets or sets the catalogue id.
        /// </summary>
        [XmlIgnore]
        public abstract int Id { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        [XmlIgnore]
        public abstract string Name { get; set; }

        /// <summary>
        /// Gets or sets the role, e.g. actor or director.
        /// </summary>
        [XmlIgnore]
        public abstract string Role { get; set; }

        /// <summary>
        /// Gets or sets the character played.
        /// </summary>
        [XmlIgnore]
        public abstract string Character { get; set; }

        /// <summary>
        /// Gets or sets the picture.
        /// </summary>
        [XmlIgnore]
        public abstract Uri Thumbnail { get; set; }
    }
}
