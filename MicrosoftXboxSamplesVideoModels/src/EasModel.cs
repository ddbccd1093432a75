namespace Microsoft.Xbox.Samples.Video.Models
{
    using System;

    /// <summary>
    /// An emergency alert.
    /// </summary>
    public class EasModel
    {
        /// <summary>
        /// Gets or sets the alert's sequence number; a new alert has a new number.
        /// </summary>
        public int Sequence { get; set; }

        /// <summary>
        /// Gets or sets when the alert ends.
        /// </summary>
        public DateTime EventEndTime { get; set; }

        /// <summary>
        /// Gets or sets the alert text.
        /// </summary>
        public string AlertText { get; set; }

        /// <summary>
        /// Gets or sets how long the alert still runs.
        /// </summary>
        public TimeSpan AlertTimeRemaining { get; set; }
    }
}
