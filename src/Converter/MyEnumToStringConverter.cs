using System;
using System.Windows;
using System.Windows.Data;
using MVVMTestApp.ViewModelNamespace;

namespace CityClock.Converter
{
    /// <summary>
    /// Shows an element in the dark theme and collapses it in the light one.
    /// </summary>
    public class MyEnumToStringConverter : IValueConverter
    {
        public Object Convert(Object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
        {
            return (Theme)value == Theme.Dark ? Visibility.Visible : Visibility.Collapsed;
        }

        public Object ConvertBack(Object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
