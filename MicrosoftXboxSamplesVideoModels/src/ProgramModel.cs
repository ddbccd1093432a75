namespace Microsoft.Xbox.Samples.Video.Models
{
    using System;
    using System.Xml.Serialization;

    /// <summary>
    /// A playable video: a movie, an episode or a live programme.
    /// </summary>
    public abstract class ProgramModel : MediaContentModel
    {
        /// <summary>
        /// Gets or sets the rating text, e.g. PG-13 or TV-14.
        /// </summary>
        [XmlIgnore]
        public abstract string ParentalRating { get; set; }

        /// <summary>
        /// Gets or sets the rating system; 0 is a certified content rating.
        /// </summary>
        [XmlIgnore]
        public abstract string ParentalRatingSystem { get; set; }

        /// <summary>
        /// Gets or sets the running time; kept here for subclasses that set it through the base.
        /// </summary>
        [XmlIgnore]
        public virtual TimeSpan Duration { get; set; }

        /// <summary>
        /// Gets or sets the address of the video stream.
        /// </summary>
        [XmlIgnore]
        public abstract Uri Video { get; set; }

        /// <summary>
        /// Gets the kind of rating: a certified rating system (0) gives TV ratings, any other is not
        /// supported.
        /// </summary>
        [XmlIgnore]
        public virtual ContentRatingType ContentRatingType
        {
            get { return this.ParentalRatingSystem == "0" ? ContentRatingType.TVRating : ContentRatingType.ErrCoreParentalRatingTypeNotSupported; }
        }

        /// <summary>
        /// Gets or sets the advertising id.
        /// </summary>
        [XmlIgnore]
        public abstract string AdvertisingId { get; set; }

        /// <summary>
        /// Gets or sets the purchase price.
        /// </summary>
        [XmlIgnore]
        public abstract decimal PurchasePrice { get; set; }

        /// <summary>
        /// Gets or sets the rental price.
        /// </summary>
        [XmlIgnore]
        public abstract decimal RentalPrice { get; set; }

        /// <summary>
        /// Gets or sets how the video is paid for.
        /// </summary>
        [XmlIgnore]
        public abstract PurchasingContentType PurchasingContentType { get; set; }
    }
}
