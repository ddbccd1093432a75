namespace Microsoft.Xbox.Samples.Video.Common.Helpers
{
    using System;

    /// <summary>
    /// Date time helper class.
    /// </summary>
    public static class DateTimeHelper
    {
        /// <summary>
        /// Froms the GPS time.
        /// </summary>
        /// <param name="seconds">Time in seconds.</param>
        /// <returns>DateTime.</returns>
        public static DateTime FromGPSTime(double seconds)
        {
            // The GPS epoch is 6 January 1980 UTC; leap seconds are not applied, so results differ
            // from true GPS time by the accumulated leap seconds.
            var GPSTimeStart = new DateTime(1980, 1, 6, 0, 0, 0, DateTimeKind.Utc);
            return GPSTimeStart.AddSeconds(seconds);
        }

        /// <summary>
        /// To the GPS time.
        /// </summary>
        /// <param name="currentDateTime">Current date time.</param>
        /// <returns>Raw GPS time.</returns>
        public static double ToGPSTime(this DateTime currentDateTime)
        {
            var GPSTimeStart = new DateTime(1980, 1, 6, 0, 0, 0, DateTimeKind.Utc);
            // A Local or Unspecified input is subtracted without conversion, so its offset from
            // UTC ends up in the result.
            var rawGPSTime = currentDateTime.Subtract(GPSTimeStart).TotalSeconds;

            // Just taking the date and time and ignoring the milliseconds needed.
            return Math.Round(rawGPSTime);
        }
    }
}
