/*
 * Deserialization root for series XML: the "rss" element's "channel" child becomes Series.
 */
using System.Xml.Serialization;

using Microsoft.Xbox.Samples.Video.Models;

namespace Microsoft.Xbox.Samples.Video.Services.Cms.Models.Series
{
    [XmlRoot(ElementName = "rss")]
    public class CmsSeriesRootModel
    {
        [XmlElement(ElementName = "channel")]
        public CmsSeriesModel Series { get; set; }
    }
}
