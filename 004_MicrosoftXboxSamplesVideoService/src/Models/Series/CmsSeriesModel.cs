/*
 * Deserializes a channel element that describes one series. Name, description, counts and image
 * URLs are read from child elements in the service namespace. A nested series overview and a list
 * of episode elements are read as well. The Uri properties wrap string properties filled by the
 * serializer, and Episodes is a read-only view over CmsEpisodes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Microsoft.Xbox.Samples.Video.Common.Resources;
using Microsoft.Xbox.Samples.Video.Models;
using Microsoft.Xbox.Samples.Video.Services.Cms.Models.Program;

namespace Microsoft.Xbox.Samples.Video.Services.Cms.Models.Series
{
    [XmlRoot(ElementName = "channel")]
    public class CmsSeriesModel : SeriesModel
    {
        /// <summary>
        /// Backing store for Categories, which reads and writes it directly.
        /// </summary>
        private List<CategoryModel> categories;
        [XmlElement(ElementName = "series_id", Namespace = "http://xboxservices.evsazo.com/")] public override int Id { get; set; }
        public override double StarRating { get; set; }

        [XmlElement(ElementName = "series_description", Namespace = "http://xboxservices.evsazo.com/")] 
        public override string Description { get; set; }

        public override bool HasSubtitles { get; set; }
        public override bool HighDef { get; set; }
        public override int ReleaseYear { get; set; }
        [XmlElement(ElementName = "series_name", Namespace = "http://xboxservices.evsazo.com/")] public override string Title { get; set; }
        [XmlElement(ElementName = "season_count", Namespace = "http://xboxservices.evsazo.com/")] public override int SeasonCount { get; set; }
        [XmlElement(ElementName = "episode_count", Namespace = "http://xboxservices.evsazo.com/")] public override int EpisodeCount { get; set; }

        /// <summary>
        /// The nested series element is parsed into its own overview object; none of its values are
        /// copied into this model's properties.
        /// </summary>
        [XmlElement(ElementName = "series", Namespace = "http://xboxservices.evsazo.com/")]
        public CmsSeriesOverviewModel SeriesOverview { get; set; }

        [XmlElement(ElementName = "episode", Namespace = "http://xboxservices.evsazo.com/")]
        public List<CmsEpisodeModel> CmsEpisodes { get; set; }

        [XmlIgnore]
        public override List<EpisodeModel> Episodes
        {
            get
            {
                // Each read builds a new list from CmsEpisodes, so adding to the result does not
                // change the series.
                return CmsEpisodes.Cast<EpisodeModel>().ToList();
            }
            set
            {
                // Episodes can only be filled through CmsEpisodes, because assigning this property
                // throws.
                throw new NotSupportedException();
            }
        }

        [XmlElement(ElementName = "thumbnaillarge", Namespace = "http://xboxservices.evsazo.com/")] 
        public string ThumbnailValue { get; set; }

        [XmlIgnore]
        public override Uri Thumbnail
        {
            // The Uri is built on every read and throws when no thumbnaillarge element was read or
            // its text is not an absolute URI.
            get { return new Uri(ThumbnailValue); }
            // Assigning null throws, because OriginalString is read from the value.
            set { ThumbnailValue = value.OriginalString; }
        }

        /// <summary>
        /// The poster art is not read from the feed; the cast carries no XmlElement, so it binds to
        /// elements named after the property outside the service namespace, or stays unset.
        /// </summary>
        [XmlIgnore]
        public override Uri PosterArt { get; set; }
        public override List<CastAndCrewmemberModel> CastAndCrew { get; set; }
        public override List<CategoryModel> Categories { get { return this.categories; } set { this.categories = value; } }
        public override string Language { get; set; }
        [XmlElement(ElementName = "publisherlogo", Namespace = "http://xboxservices.evsazo.com/")] public string PublisherLogoValue { get; set; }

        [XmlIgnore]
        public override Uri PublisherLogo
        {
            // Like Thumbnail, this throws when publisherlogo was absent or not an absolute URI.
            get { return new Uri(PublisherLogoValue); }
            // Assigning null throws for the same reason as the Thumbnail setter.
            set { PublisherLogoValue = value.OriginalString; }
        }

        public override string PublisherName { get; set; }
    }
}
