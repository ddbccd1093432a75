namespace Microsoft.Xbox.Samples.Video.Models
{
    using System.Xml.Serialization;

    /// <summary>
    /// The end-user licence agreement text.
    /// </summary>
    public abstract class EulaModel
    {
        /// <summary>
        /// Gets or sets the version.
        /// </summary>
        [XmlIgnore]
        public abstract string Version { get; set; }

        /// <summary>
        /// Gets or sets the subtitle.
        /// </summary>
        [XmlIgnore]
        public abstract string SubTitle { get; set; }

        /// <summary>
        /// Gets or sets the text.
        /// </summary>
        [XmlIgnore]
        public abstract string Text { get; set; }
    }
}
