/*
 * Maps the series element nested inside a series channel. Id, name, description, season and
 * episode counts, thumbnail and publisher logo come from child elements in the service namespace.
 * Episode elements go straight into the EpisodeModel list. The image URLs are stored as strings
 * and exposed as Uri properties built on each read.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Microsoft.Xbox.Samples.Video.Common.Resources;
using Microsoft.Xbox.Samples.Video.Models;

namespace Microsoft.Xbox.Samples.Video.Services.Cms.Models.Series
{
    [XmlRoot(ElementName = "series", Namespace = "http://xboxservices.evsazo.com/")]
    public class CmsSeriesOverviewModel : SeriesModel
    {
        [XmlElement(ElementName = "series_id", Namespace = "http://xboxservices.evsazo.com/")] public override int Id { get; set; }
        public override double StarRating { get; set; }
        [XmlElement(ElementName = "season_count", Namespace = "http://xboxservices.evsazo.com/")] public override int SeasonCount { get; set; }
        [XmlElement(ElementName = "episode_count", Namespace = "http://xboxservices.evsazo.com/")] public override int EpisodeCount { get; set; }

        [XmlElement(ElementName = "series_description", Namespace = "http://xboxservices.evsazo.com/")] 
        public override string Description { get; set; }

        public override bool HasSubtitles { get; set; }
        public override bool HighDef { get; set; }
        public override string Language { get; set; }
        public override string PublisherName { get; set; }

        /// <summary>
        /// Unlike the channel-level series model, episodes are stored directly in a settable list
        /// of the base EpisodeModel type.
        /// </summary>
        [XmlElement(ElementName = "episode", Namespace = "http://xboxservices.evsazo.com/")]
        public override List<EpisodeModel> Episodes { get; set; }

        public override int ReleaseYear { get; set; }
        [XmlElement(ElementName = "series_name", Namespace = "http://xboxservices.evsazo.com/")] public override string Title { get; set; }

        [XmlElement(ElementName = "thumbnaillarge", Namespace = "http://xboxservices.evsazo.com/")] 
        public string ThumbnailValue { get; set; }

        [XmlIgnore]
        public override Uri Thumbnail
        {
            // Throws when thumbnaillarge was absent or its text is not an absolute URI.
            get { return new Uri(ThumbnailValue); }
            // Assigning null throws, because OriginalString is read from the value.
            set { ThumbnailValue = value.OriginalString; }
        }

        /// <summary>
        /// Excluded from XML, so only code sets the poster art.
        /// </summary>
        [XmlIgnore]
        public override Uri PosterArt { get; set; }
        [XmlElement(ElementName = "publisherlogo", Namespace = "http://xboxservices.evsazo.com/")] public string PublisherLogoValue { get; set; }

        [XmlIgnore]
        public override Uri PublisherLogo
        {
            // Throws when publisherlogo was absent or its text is not an absolute URI.
            get { return new Uri(PublisherLogoValue); }
            set { PublisherLogoValue = value.OriginalString; }
        }

        public override List<CastAndCrewmemberModel> CastAndCrew { get; set; }
        public override List<CategoryModel> Categories { get; set; }
    }
}
