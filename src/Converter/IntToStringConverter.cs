/*
 * Turns bound values into strings for display and parses edited text back into 32-bit integers.
 */
using System;
using System.Windows.Data;

namespace CityClock.Converter
{
    public class IntToStringConverter : IValueConverter
    {
        public Object Convert(Object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
        {
            return System.Convert.ToString(value);
        }

        public Object ConvertBack(Object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
        {
            // Text that is not a whole number makes ToInt32 throw a FormatException.
            return System.Convert.ToInt32(value);
        }
    }
}
