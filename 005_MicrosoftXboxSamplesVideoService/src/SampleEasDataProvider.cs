using System;
using System.Globalization;
using Microsoft.Xbox.Samples.Video.Models;

namespace Microsoft.Xbox.Samples.Video.Services.Sample
{
    /// <summary>
    /// Sample implementation of the emergency alert feed.
    /// </summary>
    public class SampleEasDataProvider : IEasDataProvider
    {
        /// <summary>
        /// Each sample alert runs for this long, and the next one follows it.
        /// </summary>
        public static readonly TimeSpan AlertLength = TimeSpan.FromMinutes(5);

        /// <summary>
        /// The sample alerts are counted from this moment.
        /// </summary>
        private static readonly DateTime FirstAlertStart = new DateTime(2014, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        /// <summary>
        /// Returns the alert running now: its sequence counts the alerts since the first one, and its
        /// end time and remaining time follow from the call's time. The sample alerts always pass the
        /// hash check.
        /// </summary>
        /// <param name="callback">Result callback.</param>
        public void GetLatestEasMessage(Action<EasModel, bool> callback)
        {
            DateTime now = DateTime.UtcNow;
            int sequence = (int)((now - FirstAlertStart).Ticks / AlertLength.Ticks);
            DateTime end = FirstAlertStart + TimeSpan.FromTicks(AlertLength.Ticks * (sequence + 1));

            callback(
                new EasModel
                {
                    Sequence = sequence,
                    EventEndTime = end,
                    AlertText = string.Format(CultureInfo.InvariantCulture, "Sample emergency alert {0}: this is a test of the alert system.", sequence),
                    AlertTimeRemaining = end - now
                },
                true);
        }
    }
}
