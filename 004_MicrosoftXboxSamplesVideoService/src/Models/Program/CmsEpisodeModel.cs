/*
 * Episode model filled by XML deserialization. Numbers, flags and URIs arrive as text in the
 * *Value properties, and the typed overrides parse them on every read. Language, Duration and
 * Video come from the first entry of ContentItems and fall back to assigned values when that list
 * is empty. Parental rating fields read through ParentalRatingModel, and PurchasingContentType
 * follows IsPaidContentValue. The episode data provider sorts episodes by SeasonNumber and Number
 * and uses SeriesId to look up the parent series.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Microsoft.Xbox.Samples.Video.Models;
using Microsoft.Xbox.Samples.Video.Services.Cms.Helpers;
using Microsoft.Xbox.Samples.Video.Services.Cms.Models.Category;

namespace Microsoft.Xbox.Samples.Video.Services.Cms.Models.Program
{
    [System.Xml.Serialization.XmlRootAttribute(ElementName = "episode", Namespace = "http://xboxservices.evsazo.com/")]
    public class CmsEpisodeModel : EpisodeModel
    {
        /// <summary>
        /// Fallback for Language, returned only when ContentItems has no entries.
        /// </summary>
        private string languageValue = string.Empty;
        /// <summary>
        /// Fallback for Video, returned only when ContentItems has no entries.
        /// </summary>
        private Uri video;
        /// <summary>
        /// Starts as an empty list, so the FirstOrDefault calls in Language, Duration and Video
        /// have a list to work on before any content is assigned.
        /// </summary>
        private List<CmsVideoModel> contentItems = new List<CmsVideoModel>();
        private List<CategoryModel> categoriesList;

        /// <summary>
        /// Raw episode number text; Number parses it on each read.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(ElementName = "episode_number", Namespace = "http://xboxservices.evsazo.com/")]
        public string NumberValue { get; set; }

        [System.Xml.Serialization.XmlIgnoreAttribute]
        public override int Number
        {
            get
            {
                int value; 
                // TryParse leaves value at 0 on null, empty or non-numeric text, and the check
                // below maps that to 1. For example "12" gives 12, while "abc", "0" and "-3" all
                // give 1.
                int.TryParse(this.NumberValue, out value);
                if (value <= 0)
                {
                    return 1;
                }

                return value;
            }

            set
            {
                // Uses invariant culture so the getter parses it back. For example, 5 is stored as
                // "5"; 0 is stored as "0" but reads back as 1.
                this.NumberValue = value.ToString(CultureInfo.InvariantCulture);
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(ElementName = "season_number", Namespace = "http://xboxservices.evsazo.com/")]
        public string SeasonNumberValue { get; set; }

        [System.Xml.Serialization.XmlIgnoreAttribute]
        public override int SeasonNumber
        {
            get
            {
                int value; 
                // Same rule as Number: unparseable or non-positive season text reads as season 1,
                // so such episodes count as the first season.
                int.TryParse(this.SeasonNumberValue, out value);
                if (value <= 0)
                {
                    return 1;
                }

                return value;
            }

            set
            {
                this.SeasonNumberValue = value.ToString(CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Series this episode belongs to; the provider casts a program to this type and reads this
        /// value to fetch the whole series.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(ElementName = "series_id", Namespace = "http://xboxservices.evsazo.com/")]
        public int SeriesId { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(ElementName = "series_name", Namespace = "http://xboxservices.evsazo.com/")]
        public override string SeriesName { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(ElementName = "asset_id", Namespace = "http://xboxservices.evsazo.com/")]
        public override int Id { get; set; }

        [System.Xml.Serialization.XmlIgnoreAttribute]
        public override double StarRating { get; set; }

        /// <summary>
        /// Description and Title use the empty namespace, unlike most other elements here.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(ElementName = "description", Namespace = "")]
        public override string Description { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(ElementName = "has_subtitles", Namespace = "http://xboxservices.evsazo.com/")]
        public override bool HasSubtitles { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(ElementName = "highdef", Namespace = "http://xboxservices.evsazo.com/")]
        public override bool HighDef { get; set; }

        [System.Xml.Serialization.XmlIgnoreAttribute]
        public override string Language
        {
            get
            {
                // Language, Duration and Video all come from the first content item; an episode
                // with an empty content list gives the values assigned to it.
                var firstContent = this.ContentItems.FirstOrDefault();

                // The first content item gives a language code, which the helper turns into
                // display text.
                string descriptiveLanguage = firstContent != null ? CmsLanguageHelper.GetDescriptiveLanguageTextFromCode(firstContent.Language) : this.languageValue;

                return descriptiveLanguage;
            }

            set
            {
                this.languageValue = value;
            }
        }
              
        [System.Xml.Serialization.XmlIgnoreAttribute]
        public override string PublisherName { get; set; }

        [System.Xml.Serialization.XmlIgnoreAttribute]
        public override int ReleaseYear 
        {
            get 
            {
                DateTime date;
                // DateTime.TryParse uses the current culture. When it fails, including on a null
                // date, the current year is returned. For example "2010-05-03" gives 2010.
                if (!DateTime.TryParse(this.PublicationDate, out date))
                {
                    date = DateTime.Now;
                }

                return date.Year;
            }

            set 
            {
                // Writes the first day of the year, for example "2010-01-01", so the getter reads the
                // same year back.
                this.PublicationDate = value.ToString(CultureInfo.InvariantCulture) + "-01-01";
            }        
        }

        /// <summary>
        /// Raw release date text; ReleaseYear parses it, and the ReleaseYear setter overwrites it.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(ElementName = "releaseDate", Namespace = "http://xboxservices.evsazo.com/")]
        public string PublicationDate { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(ElementName = "title", Namespace = "")]
        public override string Title { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(ElementName = "thumbnaillarge", Namespace = "http://xboxservices.evsazo.com/")]
        public string ThumbnailValue { get; set; }

        [System.Xml.Serialization.XmlIgnoreAttribute]
        public override Uri Thumbnail
        {
            get
            {
                // ThumbnailValue must hold an absolute URI string; the Uri constructor throws on
                // null or relative text.
                return new Uri(this.ThumbnailValue);
            }

            set
            {
                // OriginalString keeps the text exactly as given, so the getter rebuilds an equal
                // Uri.
                this.ThumbnailValue = value.OriginalString;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute]
        public override Uri PosterArt { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(ElementName = "publisherlogo", Namespace = "http://xboxservices.evsazo.com/")]
        public string PublisherLogoValue { get; set; }

        [System.Xml.Serialization.XmlIgnoreAttribute]
        public override Uri PublisherLogo
        {
            get
            {
                return new Uri(this.PublisherLogoValue);
            }

            set
            {
                this.PublisherLogoValue = value.OriginalString;
            }
        }

        /// <summary>
        /// Holds every credit element; CastAndCrew exposes it as the base type.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(ElementName = "credit", Namespace = "http://xboxservices.evsazo.com/")]
        public List<CmsCastAndCrewmemberModel> CmsCastAndCrew { get; set; }        

        [System.Xml.Serialization.XmlIgnoreAttribute]
        public override List<CastAndCrewmemberModel> CastAndCrew 
        {
            get 
            {
                // Returns a new list on each read, so adding to the result does not change
                // CmsCastAndCrew. CmsCastAndCrew must not be null here.
                return this.CmsCastAndCrew.Cast<CastAndCrewmemberModel>().ToList();
            }

            set 
            {
                // Every assigned item must be a CmsCastAndCrewmemberModel, or Cast throws
                // InvalidCastException when ToList enumerates it.
                this.CmsCastAndCrew = value.Cast<CmsCastAndCrewmemberModel>().ToList();
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(ElementName = "category", Namespace = "http://search.yahoo.com/mrss/")]
        public string CategoriesValue { get; set; }

        [System.Xml.Serialization.XmlIgnoreAttribute]
        public override List<CategoryModel> Categories
        {
            get
            {
                // Splits on commas without trimming. For example "Drama, Comedy" gives "Drama" and
                // " Comedy". New category objects are built on every read.
                string[] categoryStringsArray = this.CategoriesValue.Split(',');

                List<CategoryModel> categories = new List<CategoryModel>
                    (
                        categoryStringsArray.Select( category => new CmsCategoryModel(){ Name = category } ).Cast<CategoryModel>()
                    );

                return categories;
            }

            set
            {
                this.categoriesList = value;
            }
        }
        
        /// <summary>
        /// Media thumbnail elements; the Thumbnail property reads ThumbnailValue instead.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(ElementName = "thumbnail", Namespace = "http://search.yahoo.com/mrss/")]
        public List<CmsThumbnailModel> Thumbnails { get; set; }
    
        [System.Xml.Serialization.XmlIgnoreAttribute]
        public override TimeSpan Duration 
        {
            get
            {
                CmsVideoModel firstContent = this.ContentItems.FirstOrDefault();

                // The first content item's duration wins over any value assigned through the
                // setter.
                return firstContent != null ? firstContent.Duration : base.Duration;
            }

            set
            {
                // Assigned values go to the base class; the getter reads them only when there is
                // no content item.
                base.Duration = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute]
        public override Uri Video
        {
            get
            {
                var firstContent = this.ContentItems.FirstOrDefault();

                // The URI is built from the first content item's Url through CmsVideoUriHelper.
                var videoUri = firstContent != null ? CmsVideoUriHelper.GetVideoUri(firstContent.Url) : this.video;

                return videoUri;
            }

            set
            {
                // The assigned URI is returned only when there is no content item; otherwise the
                // getter derives from the first one.
                this.video = value;
            }
        }
      
        /// <summary>
        /// Order matters: only the first entry feeds Language, Duration and Video.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(ElementName = "content", Namespace = "http://search.yahoo.com/mrss/")]
        public List<CmsVideoModel> ContentItems
        {
            get
            {
                return this.contentItems;
            }

            set
            {
                this.contentItems = value;
            }
        }

        /// <summary>
        /// Stays null when the feed has no rating element, and the two rating properties then
        /// return null.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(ElementName = "rating", Namespace = "http://search.yahoo.com/mrss/")]
        public CmsParentalRatingModel ParentalRatingModel { get; set; }
        
        public override string ParentalRatingSystem
        {
            get 
            {
                // Null when the feed has no rating element, because ParentalRatingModel stays null.
                return this.ParentalRatingModel != null ? this.ParentalRatingModel.RatingSystem : null;
            }

            set 
            {
            }
        }

        public override string ParentalRating
        {
            get
            {
                // Read-only in effect: the setter discards its value, so the rating comes only
                // from ParentalRatingModel.
                return this.ParentalRatingModel != null ? this.ParentalRatingModel.Rating : null;
            }

            set
            {
            }
        }

        /// <summary>
        /// Mapped to the element "AdvertisingID" with no namespace argument, unlike its neighbours.
        /// </summary>
        [System.Xml.Serialization.XmlElement(ElementName = "AdvertisingID")]
        public override string AdvertisingId { get; set; }

        /// <summary>
        /// With no XML attribute, the serializer maps this under its property name.
        /// </summary>
        public override decimal PurchasePrice { get; set; }

        /// <summary>
        /// Read from the RentPrice element.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(ElementName = "RentPrice", Namespace="http://xboxservices.evsazo.com/")]
        public override decimal RentalPrice { get; set; }
                      
        /// <summary>
        /// Derived from IsPaidContent on every read; the empty setter means assignments have no
        /// effect.
        /// </summary>
        public override PurchasingContentType PurchasingContentType
        {
            get
            {
                if (this.IsPaidContent)
                {
                    return PurchasingContentType.Paid;
                }

                return PurchasingContentType.FreeContent;
            }

            set
            {
            }
        }

        [System.Xml.Serialization.XmlElement(ElementName = "IsPaidContent", Namespace = "http://xboxservices.evsazo.com/")]
        public string IsPaidContentValue { get; set; }

        [System.Xml.Serialization.XmlIgnoreAttribute]
        public bool IsPaidContent
        {
            get
            {
                // A missing or empty flag means free content.
                if (string.IsNullOrEmpty(this.IsPaidContentValue))
                {
                    return false;
                }

                bool value;

                // bool.TryParse accepts "true" or "false" in any case. Other text such as "1" or
                // "yes" fails and leaves value false.
                bool.TryParse(this.IsPaidContentValue, out value);

                return value;
            }

            set
            {
                // Stores "True" or "False", which TryParse reads back.
                this.IsPaidContentValue = value.ToString(CultureInfo.InvariantCulture);
            }
        }
    }
}
