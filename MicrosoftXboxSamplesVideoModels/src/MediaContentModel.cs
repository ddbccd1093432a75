namespace Microsoft.Xbox.Samples.Video.Models
{
    using System;
    using System.Collections.Generic;
    using System.Xml.Serialization;

    /// <summary>
    /// A video or a series: what the catalogue shows about it.
    /// </summary>
    public abstract class MediaContentModel : CoreModel
    {
        /// <summary>
        /// Gets or sets the catalogue id.
        /// </summary>
        [XmlIgnore]
        public abstract int Id { get; set; }

        /// <summary>
        /// Gets or sets the star rating.
        /// </summary>
        [XmlIgnore]
        public abstract double StarRating { get; set; }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        [XmlIgnore]
        public abstract string Description { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether subtitles exist.
        /// </summary>
        [XmlIgnore]
        public abstract bool HasSubtitles { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the video is high definition.
        /// </summary>
        [XmlIgnore]
        public abstract bool HighDef { get; set; }

        /// <summary>
        /// Gets or sets the language.
        /// </summary>
        [XmlIgnore]
        public abstract string Language { get; set; }

        /// <summary>
        /// Gets or sets the poster art.
        /// </summary>
        [XmlIgnore]
        public abstract Uri PosterArt { get; set; }

        /// <summary>
        /// Gets or sets the publisher logo.
        /// </summary>
        [XmlIgnore]
        public abstract Uri PublisherLogo { get; set; }

        /// <summary>
        /// Gets or sets the publisher name.
        /// </summary>
        [XmlIgnore]
        public abstract string PublisherName { get; set; }

        /// <summary>
        /// Gets or sets the release year.
        /// </summary>
        [XmlIgnore]
        public abstract int ReleaseYear { get; set; }

        /// <summary>
        /// Gets or sets the title.
        /// </summary>
        [XmlIgnore]
        public abstract string Title { get; set; }

        /// <summary>
        /// Gets or sets the thumbnail; kept here for subclasses that set it through the base.
        /// </summary>
        [XmlIgnore]
        public virtual Uri Thumbnail { get; set; }

        /// <summary>
        /// Gets or sets the cast and crew.
        /// </summary>
        [XmlIgnore]
        public abstract List<CastAndCrewmemberModel> CastAndCrew { get; set; }

        /// <summary>
        /// Gets or sets the categories.
        /// </summary>
        [XmlIgnore]
        public abstract List<CategoryModel> Categories { get; set; }
    }
}
