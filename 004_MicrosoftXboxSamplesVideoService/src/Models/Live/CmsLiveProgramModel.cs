/*
 * Maps a CMS "ChannelProgram" XML element onto LiveProgramModel. XmlSerializer fills raw string
 * properties: the publication year, the length in minutes, the thumbnail, comma-separated
 * categories and the paid flag. It also fills a nested Rating element. Typed overrides marked
 * XmlIgnore convert these values on each read. Most derived getters fall back to a default on
 * missing input, namely a year of 0, a null thumbnail or rating, an empty category list, or false
 * for paid. Duration instead parses without a fallback. Most derived setters throw
 * NotSupportedException, while Thumbnail and IsPaidContent write back into their raw strings.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Serialization;

using Microsoft.Xbox.Samples.Video.Models;
using Microsoft.Xbox.Samples.Video.Services.Cms.Models.Category;
using Microsoft.Xbox.Samples.Video.Services.Cms.Models.Program;

namespace Microsoft.Xbox.Samples.Video.Services.Cms.Models.Live
{
    [XmlRoot(ElementName = "ChannelProgram")]
    public class CmsLiveProgramModel : LiveProgramModel
    {
        private List<CategoryModel> categoriesList;

        [XmlElement(ElementName = "BottomName")]
        public override string Subtitle { get; set; }

        [XmlElement(ElementName = "StartTime")]
        public override DateTime StartDateTime { get; set; }

        /// <summary>
        /// Gets a formatted string that represents the start time of the program.
        /// </summary>
        public override string StartDateTimeString
        {
            // Uses the current culture's short time pattern, so 14:30 may appear as "2:30 PM" or
            // "14:30".
            get { return StartDateTime.ToShortTimeString(); }
        }

        public override bool IsFromFeatured
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        [XmlElement(ElementName = "PublicationDate")]
        public string ReleaseYearValue { get; set; }

        [XmlIgnore]
        public override int ReleaseYear
        {
            get
            {
                int result;
                // Only a whole-number year parses: "2009" gives 2009, while "2009-05-01" or a
                // missing element gives 0.
                if (int.TryParse(ReleaseYearValue, out result))
                {
                    return result;
                }

                return 0;
            }
            set { throw new NotSupportedException(); }
        }

        [XmlIgnore]
        public override DateTime PublicationDate
        {
            get
            {
                // A parsed year becomes 1 January of that year, and a year of 0 or below maps to
                // DateTime.MinValue.
                return ReleaseYear > 0 ? new DateTime(ReleaseYear, 1, 1) : DateTime.MinValue;
            }
            set { throw new NotSupportedException(); }
        }

        [XmlIgnore]
        public override TimeSpan Duration
        {
            get
            {
                // Reads whole minutes under the invariant culture, so "90" gives 1:30:00. A
                // missing or non-numeric value throws from int.Parse.
                return TimeSpan.FromMinutes(
                    int.Parse(this.DurationValue, CultureInfo.InvariantCulture));
            }
            set { throw new NotSupportedException(); }
        }

        [XmlElement(ElementName = "Length")]
        public string DurationValue { get; set; }

        [XmlIgnore]
        public override Uri Video { get; set; }

        public override ContentRatingType ContentRatingType
        {
            // Fixed value, so every live program is rated on the TV scale.
            get { return ContentRatingType.TVRating; }
        }

        [XmlIgnore]
        public override string ParentalRatingSystem
        {
            // Both rating properties read through ParentalRatingModel and give null if the "Rating"
            // element was absent.
            get 
            { 
                return this.ParentalRatingModel != null ? this.ParentalRatingModel.RatingSystem : null; 
            }

            set { throw new NotSupportedException(); }
        }

        [XmlIgnore]
        public override string ParentalRating
        {
            get 
            { 
                return this.ParentalRatingModel != null ? this.ParentalRatingModel.Rating : null; 
            }

            set { throw new NotSupportedException(); }
        }

        public override int Id { get; set; }

        public override double StarRating { get; set; }

        public override string Description { get; set; }

        [XmlElement(ElementName = "IsClosedCaptioned")]
        public override bool HasSubtitles { get; set; }

        [XmlElement(ElementName = "IsHD")]
        public override bool HighDef { get; set; }

        public override string Language { get; set; }

        [XmlElement(ElementName = "Thumbnail")]
        public string ThumbnailValue { get; set; }

        [XmlIgnore]
        public override Uri Thumbnail
        {
        
            get
            {
                // A missing Thumbnail element gives null, while a present value must be an
                // absolute URI or the Uri constructor throws.
                if (ThumbnailValue == null)
                {
                    return null;
                }

                return new Uri(this.ThumbnailValue);
            }

            set
            {
                // Stores OriginalString, so a later read rebuilds the same text.
                this.ThumbnailValue = value.OriginalString;
            }
        }

        [XmlIgnore]
        public override Uri PosterArt { get; set; }

        [XmlIgnore]
        public override Uri PublisherLogo { get; set; }

        public override string PublisherName { get; set; }

        [XmlElement(ElementName = "TopName")]
        public override string Title { get; set; }

        public override List<CastAndCrewmemberModel> CastAndCrew { get; set; }

        [XmlElement(ElementName = "Categories")]
        public string CategoriesValue { get; set; }

        [XmlIgnore]
        public override List<CategoryModel> Categories
        {
            get
            {
                if (CategoriesValue != null)
                {
                    // Splits on commas without trimming, so "Drama, News" yields the names "Drama"
                    // and " News". A new CmsCategoryModel is built for each name on every read.
                    var categoryNames = CategoriesValue.Split(',');
                    var categories = categoryNames.Select(category => new CmsCategoryModel() { Name = category })
                        .Cast<CategoryModel>()
                        .ToList();
                    return categories;
                }

                // A missing Categories element gives an empty list rather than null.
                return new List<CategoryModel>();
            }
            set { this.categoriesList = value; }
        }

        /// <summary>
        /// Null when the Rating element is absent, a case the two rating getters above check for.
        /// </summary>
        [XmlElement(ElementName = "Rating")]
        public CmsParentalRatingModel ParentalRatingModel { get; set; }

        public string Cast { get; set; }

        [XmlElement(ElementName = "AdvertisingID")]
        public override string AdvertisingId { get; set; }

        public override decimal PurchasePrice { get; set; }

        [XmlElement(ElementName = "RentPrice", Namespace = "")]
        public override decimal RentalPrice { get; set; }

        public override PurchasingContentType PurchasingContentType
        {
            get 
            {
                // NOTE: We assume all Live Channels that are marked to have Paid
                //       content are for premium channels where you can subscribe
                //       to the full premium stream with multiple programs being
                //       shown each day. 
                return this.IsPaidContent ? PurchasingContentType.Premium : PurchasingContentType.PerItem;
            }

            set { }                      
        }

        [XmlElement(ElementName = "IsPaidContent", Namespace = "")]
        public string IsPaidContentValue { get; set; }

        [XmlIgnore]
        public bool IsPaidContent
        {
            get
            {
                // An empty or missing value counts as not paid.
                if (string.IsNullOrEmpty(IsPaidContentValue))
                {
                    return false;
                }

                bool result;
                // bool.TryParse accepts "true" or "false" in any case; anything else, such as "1"
                // or "yes", leaves result false.
                bool.TryParse(IsPaidContentValue, out result);
                return result;
            }

            // Writes "True" or "False", which the getter parses back to the same value.
            set { IsPaidContentValue = value.ToString(CultureInfo.InvariantCulture); }
        }
    }
}
