/*
 * Maps an EULA XML element, with its version, sub_title and text children, onto the overridden
 * properties of EulaModel for XmlSerializer.
 */
using System.Xml.Serialization;
using Microsoft.Xbox.Samples.Video.Models;

namespace Microsoft.Xbox.Samples.Video.Services.Cms.Models
{
    [XmlRootAttribute(ElementName = "EULA")]
    public class CmsEulaModel : EulaModel
    {
        [XmlElement("version")]
        public override string Version { get; set; }

        [XmlElement("sub_title")]
        public override string SubTitle { get; set; }

        [XmlElement("text")]
        public override string Text { get; set; }
    }
}
