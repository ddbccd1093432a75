using System;
using System.Xml.Serialization;
using System.Globalization;
using Microsoft.Xbox.Samples.Video.Common.Helpers;

namespace Microsoft.Xbox.Samples.Video.Services.Cms.Models.Program
{
    /// <summary>
    /// Text content is the rating and the scheme attribute is the rating system; both go through
    /// CmsParentalRatingAdapter.
    /// </summary>
    [XmlRoot(ElementName = "rating", Namespace = "http://xboxservices.evsazo.com/")]
    public class CmsParentalRatingModel
    {
        [XmlText]
        public string RatingValue { get; set; }

        [XmlAttribute("scheme")]
        public string RatingSystemValue { get; set; }

        public string Rating
        {
            get
            {
                // The adapted level depends on the scheme as well as the text. It is handed on as the
                // rating text the parental check reads: TV ratings for the USA TV scheme, movie
                // ratings otherwise.
                int ratingType = string.Equals(this.RatingSystemValue.Trim(), "URN:USA", StringComparison.OrdinalIgnoreCase) ? 2 : 1;
                return ContentRatingHelper.GetSematicRatingValue(
                    ratingType,
                    Helpers.CmsParentalRatingAdapter.AdaptRatingSystem(this.RatingSystemValue),
                    Helpers.CmsParentalRatingAdapter.AdaptRating(this.RatingValue, this.RatingSystemValue));
            }
        }

        public string RatingSystem
        {
            get
            {
                return Helpers.CmsParentalRatingAdapter.AdaptRatingSystem(this.RatingSystemValue).ToString(CultureInfo.InvariantCulture);
            }
        }
    }
}
