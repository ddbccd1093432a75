/*
 * Deserializes a Programs root, collecting every ChannelProgram child element into the
 * LiveProgramModels list.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Microsoft.Xbox.Samples.Video.Services.Cms.Models.Live
{
    [XmlRoot(ElementName = "Programs")]
    public class CmsProgramModel
    {
        [XmlElement(ElementName = "ChannelProgram")]
        public List<CmsLiveProgramModel> LiveProgramModels { get; set; }
    }
}
