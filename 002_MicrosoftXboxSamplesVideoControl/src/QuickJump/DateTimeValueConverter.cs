/*
 * Turns DateTime values into upper-case strings using a settable format and the invariant culture;
 * the subclasses only choose a different format.
 */
namespace Microsoft.Xbox.Samples.Video.Controls.QuickJump
{
    using System;
    using System.Globalization;
    using System.Windows.Data;

    /// <summary>
    /// Converts a DateTime to a string.
    /// </summary>
    public class DateTimeValueConverter : IValueConverter
    {
        public DateTimeValueConverter()
        {
            // The general date/time pattern is used unless a subclass or the binding sets Format.
            this.Format = "g";
        }

        public string Format
        {
            get;
            set;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null and any non-DateTime value give an empty string instead of an exception.
            if (!(value is DateTime))
            {
                return string.Empty;
            }

            var date = (DateTime)value;
            // For example, 15:05 formatted with "h:mmtt" gives "3:05PM", and "ddd" gives "Mon",
            // upper-cased to "MON".
            return date.ToString(this.Format, CultureInfo.InvariantCulture).ToUpperInvariant();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    public class ShortTimeValueConverter : DateTimeValueConverter
    {
        public ShortTimeValueConverter()
        {
            this.Format = "h:mmtt";
        }
    }

    public class ShortDateValueConverter : DateTimeValueConverter
    {
        public ShortDateValueConverter()
        {
            this.Format = "MM/dd";
        }
    }

    public class AbbreviatedDayOfWeekValueConverter : DateTimeValueConverter
    {
        public AbbreviatedDayOfWeekValueConverter()
        {
            this.Format = "ddd";
        }
    }
}
