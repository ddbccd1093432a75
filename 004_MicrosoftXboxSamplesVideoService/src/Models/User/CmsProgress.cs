/*
 * Holds a position for ProgramId; XmlSerializer skips the TimeSpan and stores TotalSeconds, which
 * rebuilds Position when it is read back.
 */
using System;
using System.Xml.Serialization;

namespace Microsoft.Xbox.Samples.Video.Services.Cms.Models.User
{
    public class CmsProgress
    {
        public int ProgramId { get; set; }
        
        [XmlIgnore]
        public TimeSpan Position { get; set; }
        public double TotalSeconds {
            get { return this.Position.TotalSeconds; }
            set { this.Position = TimeSpan.FromSeconds(value); }
        }
    }
}
