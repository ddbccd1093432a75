using System.Xml.Serialization;
using System.Globalization;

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
                // The adapted value depends on the scheme as well as the text.
                return Helpers.CmsParentalRatingAdapter.AdaptRating(this.RatingValue, this.RatingSystemValue).ToString(CultureInfo.InvariantCulture);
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
