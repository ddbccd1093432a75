/*
 * Maps a credit element in the service namespace to a cast-and-crew member. Id, role, character
 * and thumbnail URL come from attributes, and the name comes from the element text. The thumbnail
 * is stored as a string and exposed as a Uri.
 */
using System;
using System.Xml.Serialization;
using Microsoft.Xbox.Samples.Video.Models;

namespace Microsoft.Xbox.Samples.Video.Services.Cms.Models.Program
{
    [XmlRoot(ElementName = "credit", Namespace = "http://xboxservices.evsazo.com/")]
    public class CmsCastAndCrewmemberModel : CastAndCrewmemberModel
    {
        [XmlAttribute("id")] public override int Id { get; set; }
        [XmlText] public override string Name { get; set; }
        [XmlAttribute("role")] public override string Role { get; set; }
        [XmlAttribute("character")] public override string Character { get; set; }
        [XmlAttribute("thumbnailurl")] public string ThumbnailValue { get; set; }
        [XmlIgnore]
        public override Uri Thumbnail
        {
            get
            {
                // A missing or empty thumbnailurl attribute gives a null Thumbnail. A non-empty
                // value must parse as an absolute URI, or the Uri constructor throws.
                if (string.IsNullOrEmpty(ThumbnailValue))
                {
                    return null;
                }
                else
                {
                    return new Uri(ThumbnailValue);
                }
            }
            set
            {
                // Assigning null throws, because OriginalString is read from the value.
                ThumbnailValue = value.OriginalString;
            }
        }
    }
}
