using System.Xml.Serialization;
using Microsoft.Xbox.Samples.Video.Models;

namespace Microsoft.Xbox.Samples.Video.Services.Cms.Models.Authentication
{
    /// <summary>
    /// Code and Message map to child elements of the same name, without a namespace, and so does
    /// the inherited IsNewEula.
    /// </summary>
    [XmlRoot("Response")]
    public class CmsAuthResponseModel : AuthResponseModel
    {
        public int Code { get; set; }
        public string Message { get; set; }
    }
}
