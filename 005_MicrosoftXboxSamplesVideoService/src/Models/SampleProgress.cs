/*
 * Playback progress for one program, held as a TimeSpan, but XmlSerializer skips Position and
 * writes TotalSeconds instead, which converts to and from seconds.
 */
using System;
using System.Xml.Serialization;

namespace Microsoft.Xbox.Samples.Video.Services.Sample.Models
{
    /// <summary>
    /// Sample ProgegressModel.
    /// </summary>
    public class SampleProgress
    {
        public int ProgramId { get; set; }

        [XmlIgnore]
        public TimeSpan Position
        {
            get { return this.position; }
            set { this.position = value; }
        }

        public double TotalSeconds
        {
            get { return this.position.TotalSeconds; }
            // A stored value of 90.5 becomes a position of one minute and 30.5 seconds.
            set { this.position = TimeSpan.FromSeconds(value); }
        }

        private TimeSpan position;
    }
}
