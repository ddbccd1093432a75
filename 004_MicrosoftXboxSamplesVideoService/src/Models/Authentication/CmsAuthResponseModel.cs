using System.Xml.Serialization;

namespace Microsoft.Xbox.Samples.Video.Services.Cms.Models.Authentication
{
    /// <summary>
    /// Code and Message map to child elements of the same name, without a namespace.
    /// </summary>
    [XmlRoot("Response")]
    public class CmsAuthResponseModel
    {
        public int Code { get; set; }
        public string Message { get; set; }
    }
}
