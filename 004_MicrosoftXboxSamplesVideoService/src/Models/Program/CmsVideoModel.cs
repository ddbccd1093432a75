/*
 * Maps the url, duration and lang attributes of a Media RSS content element.
 */
using System;
using System.Xml.Serialization;

namespace Microsoft.Xbox.Samples.Video.Services.Cms.Models.Program
{
    [XmlRoot(ElementName = "content", Namespace = "http://search.yahoo.com/mrss/")]
    public class CmsVideoModel
    {
        [XmlAttribute(AttributeName = "url")] public string Url { get; set; }
        [XmlAttribute(AttributeName = "duration")] public int DurationValue { get; set; }
        /// <summary>
        /// The duration attribute is read as whole seconds; for example, 90 gives one minute and
        /// thirty seconds.
        /// </summary>
        public TimeSpan Duration { get { return TimeSpan.FromSeconds(this.DurationValue); } }

        [XmlAttribute(AttributeName = "lang")] public string Language { get; set; }
    }
}
