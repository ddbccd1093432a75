/*
 * Deserializes a Channels root with no namespace, collecting every repeated Channel child element
 * into the Channels list.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Microsoft.Xbox.Samples.Video.Services.Cms.Models.Live
{
    [XmlRoot(ElementName = "Channels", Namespace = "")]
    public class CmsLiveRootModel
    {
        [XmlElement(ElementName = "Channel", Namespace = "")]
        public List<CmsLiveChannelModel> Channels { get; set; }
    }
}
