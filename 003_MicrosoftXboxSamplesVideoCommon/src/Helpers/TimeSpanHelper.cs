using System;
using Microsoft.Xbox.Samples.Video.Common.Resources;

namespace Microsoft.Xbox.Samples.Video.Common.Helpers
{
    /// <summary>
    /// Helper class to assist in the formatting of TimeSpan objects
    /// </summary>
    public static class TimeSpanHelper
    {
        public static string ToFormattedString(this TimeSpan timeSpan)
        {
            // TotalMinutes is cast to int, so hours roll into minutes: 1h 5m 7s becomes minutes 65
            // and seconds 7.
            return Localization.Format("TimeFormat", (int)timeSpan.TotalMinutes, timeSpan.Seconds);
        }

        public static string ToFormattedStringNoSeconds(this TimeSpan timeSpan)
        {
            // Truncates, so 1m 59s shows as 1 minute.
            return Localization.Format("TimeFormatNoSeconds", (int)timeSpan.TotalMinutes);
        }
    }
}
