namespace Microsoft.Xbox.Samples.Video.Models
{
    using System.Xml.Serialization;

    /// <summary>
    /// A category of the catalogue.
    /// </summary>
    public abstract class CategoryModel
    {
        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        [XmlIgnore]
        public abstract string Name { get; set; }
    }
}
