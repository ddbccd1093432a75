/*
 * Series model filled by XML deserialization from series id, name, description, season and episode
 * counts, publication date and image URL elements. Thumbnail and PublisherLogo are parsed from
 * stored text on each read, and ReleaseYear is taken from the first four characters of
 * PublicationDate. Episodes, CastAndCrew and Categories are marked XmlIgnore, so the serializer
 * does not fill them from this element. Cast and categories default to empty lists, while Episodes
 * stays null until it is assigned.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Microsoft.Xbox.Samples.Video.Models;
using Microsoft.Xbox.Samples.Video.Services.Cms.Models.Program;

namespace Microsoft.Xbox.Samples.Video.Services.Cms.Models.Program
{
    [System.Xml.Serialization.XmlRootAttribute(ElementName = "series", Namespace = "http://xboxservices.evsazo.com/")]
    public class CmsSeriesContentModel : SeriesModel
    {
        /// <summary>
        /// Default used when no pubDate element is read, so ReleaseYear then gives 1900.
        /// </summary>
        string publicationDate = "1900";
        /// <summary>
        /// Starts empty, so callers get an empty list rather than null unless something else is
        /// assigned.
        /// </summary>
        List<CastAndCrewmemberModel> castAndCrew = new List<CastAndCrewmemberModel>();
        List<CategoryModel> categories = new List<CategoryModel>();

        [System.Xml.Serialization.XmlElementAttribute(ElementName = "series_id", Namespace = "http://xboxservices.evsazo.com/")]
        public override int Id { get; set; }

        [System.Xml.Serialization.XmlIgnoreAttribute]
        public override double StarRating { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(ElementName = "series_description", Namespace = "http://xboxservices.evsazo.com/")]
        public override string Description { get; set; }

        [System.Xml.Serialization.XmlIgnoreAttribute]
        public override bool HasSubtitles { get; set; }

        [System.Xml.Serialization.XmlIgnoreAttribute]
        public override bool HighDef { get; set; }

        [System.Xml.Serialization.XmlIgnoreAttribute]
        public override int ReleaseYear 
        {
            get 
            {
                int year = 0;

                // The length check guards Substring. For example "2007-2010" gives 2007, while
                // "07" or an empty value gives 0. The first four characters must be digits, or
                // int.Parse throws.
                if (!string.IsNullOrEmpty(this.PublicationDate) && this.PublicationDate.Length >= 4)
                {
                    year = int.Parse(this.PublicationDate.Substring(0, 4), CultureInfo.InvariantCulture);
                }

                return year;
            }

            set 
            {
                // Stores only the year, for example 2010 becomes "2010", which the getter reads
                // back as 2010.
                this.PublicationDate = value.ToString(CultureInfo.InvariantCulture);
            }     
        }

        /// <summary>
        /// pubDate is read from the empty namespace, unlike the other series elements.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(ElementName = "pubDate", Namespace = "")]
        public string PublicationDate //2007-2010
        {
            get 
            {
                return this.publicationDate;
            }

            set 
            {
                this.publicationDate = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(ElementName = "series_name", Namespace = "http://xboxservices.evsazo.com/")]
        public override string Title { get; set; }

        /// <summary>
        /// Taken from the feed as given, independent of how many episodes Episodes holds.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(ElementName = "season_count", Namespace = "http://xboxservices.evsazo.com/")]
        public override int SeasonCount { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(ElementName = "episode_count", Namespace = "http://xboxservices.evsazo.com/")]
        public override int EpisodeCount { get; set; }

        [System.Xml.Serialization.XmlIgnoreAttribute]
        public override List<EpisodeModel> Episodes { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(ElementName = "thumbnaillarge", Namespace = "http://xboxservices.evsazo.com/")]
        public string ThumbnailValue { get; set; }

        [System.Xml.Serialization.XmlIgnoreAttribute]
        public override Uri Thumbnail
        {
            get
            {
                // ThumbnailValue must hold an absolute URI string, or the Uri constructor throws.
                return new Uri(this.ThumbnailValue);
            }

            set
            {
                this.ThumbnailValue = value.OriginalString;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute]
        public override Uri PosterArt { get; set; }
                
        [System.Xml.Serialization.XmlIgnoreAttribute]
        public override List<CastAndCrewmemberModel> CastAndCrew
        {
            get
            {
                return this.castAndCrew;
            }

            set
            {
                this.castAndCrew = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute]
        public override List<CategoryModel> Categories
        {
            get
            {
                return this.categories;
            }

            set
            {
                this.categories = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute]
        public override string Language { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(ElementName = "publisherlogo", Namespace = "http://xboxservices.evsazo.com/")]
        public string PublisherLogoValue { get; set; }

        [System.Xml.Serialization.XmlIgnoreAttribute]
        public override Uri PublisherLogo
        {
            get
            {
                // Same requirement: PublisherLogoValue must be an absolute URI string.
                return new Uri(this.PublisherLogoValue);
            }

            set
            {
                this.PublisherLogoValue = value.OriginalString;
            }
        }

        /// <summary>
        /// With no XML attribute, the serializer maps this under its property name.
        /// </summary>
        public override string PublisherName { get; set; }
    }
}
