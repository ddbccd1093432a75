/*
 * Reads a thumbnail element's url attribute and keeps it as a plain string, not as a Uri.
 */
using System.Xml.Serialization;

namespace Microsoft.Xbox.Samples.Video.Services.Cms.Models.Program
{
    [XmlRoot(ElementName = "thumbnail")]
    public class CmsThumbnailModel
    {
        [XmlAttribute(AttributeName = "url")]
        public string Url { get; set; }
    }
}
