/*
 * Maps a CMS "Channel" XML element onto LiveChannelModel. XmlSerializer fills the string-backed
 * logo and stream URLs and a nested Programs element. The Uri and list overrides are XmlIgnore'd
 * and are computed from those values each time they are read. Id, Thubmnails and the Programs
 * setter throw NotSupportedException, so callers must not use them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

using Microsoft.Xbox.Samples.Video.Models;
using Microsoft.Xbox.Samples.Video.Services.Cms.Models.Program;

namespace Microsoft.Xbox.Samples.Video.Services.Cms.Models.Live
{
    [XmlRoot(ElementName = "Channel")]
    public class CmsLiveChannelModel : LiveChannelModel
    {
        public override int Index { get; set; }

        public override int Id
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        [XmlElement(ElementName = "LongChannelName")]
        public override string Name { get; set; }

        [XmlElement(ElementName = "ShortChannelName")]
        public override string NameAbbreviation { get; set; }

        [XmlElement(ElementName = "ChannelLogoUrl")]
        public string ChannelLogoUrlValue { get; set; }

        [XmlIgnore]
        public override Uri Logo
        {
            // Builds a new Uri on every read, so a null or relative ChannelLogoUrlValue throws
            // instead of returning null.
            get { return new Uri(this.ChannelLogoUrlValue); }
            // Stores OriginalString, so a set followed by a get keeps the text exactly as given.
            set { this.ChannelLogoUrlValue = value.OriginalString; }
        }

        [XmlElement(ElementName = "StreamUrl")]
        public string LiveStreamUrl { get; set; }

        [XmlIgnore]
        public override Uri LiveStream
        {
            get { return new Uri(this.LiveStreamUrl); }
            set { this.LiveStreamUrl = value.OriginalString; }
        }

        [XmlIgnore]
        public override List<Uri> Thubmnails
        {
            get
            {
                throw new NotSupportedException();               
            }

            set { throw new NotSupportedException(); }
        }

        [XmlElement(ElementName = "Programs")]
        public CmsProgramModel LiveProgramsModels { get; set; }

        public override int Number { get; set; }

        [XmlIgnore]
        public override List<LiveProgramModel> Programs
        {
            get
            {
                // Builds a new list on every read from the deserialized Programs element, so
                // changes to the returned list are not kept.
                return this.LiveProgramsModels.LiveProgramModels.Cast<LiveProgramModel>().ToList();
            }

            set { throw new NotSupportedException(); }
        }
    }
}
