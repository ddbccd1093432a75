/*
 * Holds a bookmark. Id, ContentId and LastVisited take part in XML serialization. HighDef,
 * ParentalRating, StarRating, Thumbnail and Title are XmlIgnore, so only code sets them.
 */
using System;
using System.Xml.Serialization;
using Microsoft.Xbox.Samples.Video.Models;

namespace Microsoft.Xbox.Samples.Video.Services.Cms.Models.User
{
    public class CmsBookmarkModel : CoreModel
    {
        public Int32 Id { get; set; }
        public Int32 ContentId { get; set; }
        public DateTime LastVisited { get; set; }
        [XmlIgnore] public bool HighDef { get; set; }
        [XmlIgnore] public string ParentalRating { get; set; }
        [XmlIgnore] public double StarRating { get; set; }
        [XmlIgnore] public Uri Thumbnail { get; set; }
        [XmlIgnore] public string Title { get; set; }
    }
}
