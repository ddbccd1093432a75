/*
 * Maps a movie feed entry onto MovieModel for XmlSerializer, mixing elements from its own
 * namespace, the media RSS namespace and no namespace. The feed fills plain string or list
 * properties, and the overridden MovieModel properties are computed from them on each read: Uri
 * values from strings, the release year from the first four characters of the date, categories
 * from a comma-separated string, and paid status from text. Language, Duration and Video come from
 * the first media content item when one exists. Some setters throw NotSupportedException because
 * their values are derived.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Serialization;
using Microsoft.Xbox.Samples.Video.Models;
using Microsoft.Xbox.Samples.Video.Services.Cms.Helpers;
using Microsoft.Xbox.Samples.Video.Services.Cms.Models.Category;

namespace Microsoft.Xbox.Samples.Video.Services.Cms.Models.Program
{
    [XmlRoot(ElementName = "movie", Namespace = "http://xboxservices.evsazo.com/")]
    public class CmsMovieModel : MovieModel
    {
        /// <summary>
        /// Starting with an empty list lets the FirstOrDefault calls return null, not throw, when
        /// the feed has no content elements.
        /// </summary>
        private List<CmsVideoModel> contentItems = new List<CmsVideoModel>();
        private Uri video;
        private string language;
        private List<CategoryModel> categories;

        [XmlElement(ElementName = "asset_id", Namespace = "http://xboxservices.evsazo.com/")]
        public override int Id { get; set; }

        [XmlIgnore]
        public override double StarRating { get; set; }

        [XmlElement(ElementName = "description", Namespace = "")]
        public override string Description { get; set; }

        [XmlElement(ElementName = "has_subtitles", Namespace = "http://xboxservices.evsazo.com/")]
        public override bool HasSubtitles { get; set; }

        [XmlElement(ElementName = "highdef", Namespace = "http://xboxservices.evsazo.com/")]
        public override bool HighDef { get; set; }

        [XmlIgnore]
        public override string Language
        {
            get
            {
                // FirstOrDefault returns null when the feed has no content element, and the assigned
                // language is given then; the first content item is taken as the language source.
                CmsVideoModel content = ContentItems.FirstOrDefault();
                return content != null ? CmsLanguageHelper.GetDescriptiveLanguageTextFromCode(content.Language) : this.language;
            }
            set
            {
                this.language = value;
            }
        }

        [XmlElement(ElementName = "posterart", Namespace = "http://xboxservices.evsazo.com/")]
        public string PosterArtValue { get; set; }

        /// <summary>
        /// The string field above is what holds the feed value; XmlSerializer skips this Uri
        /// property.
        /// </summary>
        [XmlIgnore]
        public override Uri PosterArt
        {
            get
            {
                // A missing posterart element leaves PosterArtValue null, and new Uri then throws;
                // a relative path throws UriFormatException.
                return new Uri(this.PosterArtValue);
            }
            set
            {
                // Writing back OriginalString keeps the exact text that was assigned, so reading
                // the property gives an equal Uri again.
                this.PosterArtValue = value.OriginalString;
            }
        }

        [XmlElement(ElementName = "publisherlogo", Namespace = "http://xboxservices.evsazo.com/")]
        public string PublisherLogoValue { get; set; }

        [XmlIgnore]
        public override Uri PublisherLogo
        {
            get
            {
                return new Uri(PublisherLogoValue);
            }
            set
            {
                PublisherLogoValue = value.OriginalString;
            }
        }

        [XmlIgnore]
        public override string PublisherName { get; set; }

        [XmlIgnore]
        public override int ReleaseYear
        {
            get
            {
                int year = 0;
                // Example: a PublicationDate starting with four digits yields those digits as the
                // year; null, empty or shorter text gives 0. A non-numeric prefix makes
                // Int32.Parse throw FormatException.
                if (!String.IsNullOrEmpty(this.PublicationDate) && this.PublicationDate.Length >= 4)
                {
                    year = Int32.Parse(this.PublicationDate.Substring(0, 4), CultureInfo.InvariantCulture);
                }
                return year;
            }
            set
            {
                // Setting the year replaces the whole date text with just the year digits, which
                // the getter then reads back unchanged.
                this.PublicationDate = value.ToString(CultureInfo.InvariantCulture);
            }
        }

        [XmlElement(ElementName = "releaseDate", Namespace = "http://xboxservices.evsazo.com/")]
        public string PublicationDate { get; set; }

        [XmlElement(ElementName = "title", Namespace = "")]
        public override string Title { get; set; }

        [XmlElement(ElementName = "thumbnaillarge", Namespace = "http://xboxservices.evsazo.com/")]
        public string ThumbnailValue { get; set; }

        [XmlIgnore]
        public override Uri Thumbnail
        {
            get
            {
                return new Uri(this.ThumbnailValue);
            }
            set
            {
                this.ThumbnailValue = value.OriginalString;
            }
        }

        [XmlElement(ElementName = "credit", Namespace = "http://xboxservices.evsazo.com/")]
        public List<CmsCastAndCrewmemberModel> CmsCastAndCrew { get; set; }

        [XmlIgnore]
        public override List<CastAndCrewmemberModel> CastAndCrew
        {
            get
            {
                // The getter returns a new list on each read, so adding to it leaves
                // CmsCastAndCrew untouched; a null CmsCastAndCrew makes Cast throw.
                return this.CmsCastAndCrew.Cast<CastAndCrewmemberModel>().ToList();
            }
            set
            {
                // Every assigned member must really be a CmsCastAndCrewmemberModel; any other
                // subtype throws InvalidCastException when ToList runs.
                this.CmsCastAndCrew = value.Cast<CmsCastAndCrewmemberModel>().ToList();
            }
        }

        [XmlElement(ElementName = "category", Namespace = "http://search.yahoo.com/mrss/")]
        public string CategoriesValue { get; set; }

        [XmlIgnore]
        public override List<CategoryModel> Categories
        {
            get
            {
                // Example: "Drama,Comedy" gives two categories named Drama and Comedy. Nothing is
                // trimmed, so "Drama, Comedy" yields " Comedy", and a null CategoriesValue throws.
                var categoryStrings = CategoriesValue.Split(',');
                var categories = categoryStrings.Select((category) => new CmsCategoryModel() { Name = category }).Cast<CategoryModel>().ToList();
                return categories;
            }
            set
            {
                categories = value;
            }
        }

        [XmlElement(ElementName = "thumbnail", Namespace = "http://search.yahoo.com/mrss/")]
        public List<CmsThumbnailModel> Thumbnails { get; set; }

        [XmlIgnore]
        public override TimeSpan Duration
        {
            get
            {
                // Duration and Video come from the first content item; with ContentItems empty,
                // Duration is zero and Video is the assigned one.
                CmsVideoModel content = this.ContentItems.FirstOrDefault();
                return content != null ? content.Duration : TimeSpan.Zero;
            }
            set
            {
                // Duration is derived from ContentItems, so it cannot be assigned.
                throw new NotSupportedException();
            }
        }

        [XmlIgnore]
        public override Uri Video
        {
            get
            {
                CmsVideoModel content = this.ContentItems.FirstOrDefault();
                // The content Url goes through GetVideoUri, so smooth streaming paths gain
                // /manifest.
                return content != null ? CmsVideoUriHelper.GetVideoUri(content.Url) : this.video;
            }
            set
            {
                this.video = value;
            }
        }

        /// <summary>
        /// These media content elements are the single source read by Language, Duration and Video,
        /// and only the first one is used.
        /// </summary>
        [XmlElement(ElementName = "content", Namespace = "http://search.yahoo.com/mrss/")]
        public List<CmsVideoModel> ContentItems
        {
            get
            {
                return contentItems;
            }
            set
            {
                contentItems = value;
            }
        }

        [XmlElement(ElementName = "rating", Namespace = "http://search.yahoo.com/mrss/")]
        public CmsParentalRatingModel ParentalRatingModel { get; set; }

        public override string ParentalRatingSystem
        {
            get
            {
                // Null when the feed has no rating element, because ParentalRatingModel stays null.
                return ParentalRatingModel != null ? ParentalRatingModel.RatingSystem : null;
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        public override string ParentalRating
        {
            get
            {
                // Like ParentalRatingSystem, this is null without a rating element; otherwise it
                // is the adapted value from CmsParentalRatingModel.Rating.
                return ParentalRatingModel != null ? ParentalRatingModel.Rating : null;
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        [XmlElement(ElementName = "AdvertisingID")]
        public override string AdvertisingId { get; set; }

        /// <summary>
        /// With no XmlElement attribute, XmlSerializer maps this by its own property name.
        /// </summary>
        public override decimal PurchasePrice { get; set; }

        [XmlElement(ElementName = "RentPrice", Namespace = "http://xboxservices.evsazo.com/")]
        public override decimal RentalPrice { get; set; }

        public override PurchasingContentType PurchasingContentType
        {
            get
            {
                // The type is recomputed from IsPaidContent on every read, so assignments do not
                // change it.
                return this.IsPaidContent ? PurchasingContentType.Purchase : PurchasingContentType.Streaming;
            }
            set
            {
            }
        }

        [XmlElement(ElementName = "IsPaidContent", Namespace = "http://xboxservices.evsazo.com/")]
        public string IsPaidContentValue { get; set; }

        [XmlIgnore]
        public bool IsPaidContent
        {
            get
            {
                // Boolean.TryParse accepts only true or false in any case; text such as 1 or yes
                // fails and leaves result false.
                if (String.IsNullOrEmpty(IsPaidContentValue))
                {
                    return false;
                }

                bool result;
                Boolean.TryParse(IsPaidContentValue, out result);
                return result;
            }
            set
            {
                // Storing "True" or "False" gives text that the getter parses back to the same
                // value.
                IsPaidContentValue = value.ToString(CultureInfo.InvariantCulture);
            }
        }
    }
}
