using System.Xml.Serialization;
using Microsoft.Xbox.Samples.Video.Models;

namespace Microsoft.Xbox.Samples.Video.Services.Cms.Models.Program
{
    /// <summary>
    /// For xml serialized response data, serializing requires SOME type to be responsible for the deserialization of all of its child elements, 
    /// this is a root type for the result of the query for programs (episodes, movies). In this response, the "programs" element as well as all of 
    /// its child elements can be deserialized into this type. 
    /// </summary>
    [XmlRootAttribute(ElementName = "rss")]
    public class CmsProgramsRootModel   
    {
        /// <summary>
        /// The "channel" element under "rss" holds the programs; it stays null when the element is
        /// absent, and callers check for that.
        /// </summary>
        [XmlElementAttribute(ElementName = "channel")]
        public CmsProgramsModel Programs { get; set; }
    }
}
