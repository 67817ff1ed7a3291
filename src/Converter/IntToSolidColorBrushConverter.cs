using System;
using System.Windows.Data;
using System.Windows.Media;

namespace CityClock.Converter
{
    /// <summary>
    /// Turns a SelectedColor index into a brush of that colour.
    /// </summary>
    public class IntToSolidColorBrushConverter : IValueConverter
    {
        /// <summary>
        /// The colours on offer, by name; SelectedColor is an index into this table.
        /// </summary>
        public static readonly (string Name, Color Color)[] ColorTable =
        {
            ("blue", Color.FromArgb(255, 0x1B, 0xA1, 0xE2)),
            ("green", Color.FromArgb(255, 0x33, 0x99, 0x33)),
            ("red", Color.FromArgb(255, 0xE5, 0x14, 0x00)),
            ("mango", Color.FromArgb(255, 0xF0, 0x96, 0x09)),
            ("purple", Color.FromArgb(255, 0xA2, 0x00, 0xFF)),
            ("magenta", Color.FromArgb(255, 0xFF, 0x00, 0x97))
        };

        public Object Convert(Object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
        {
            return new SolidColorBrush(ColorTable[(int)value].Color);
        }

        public Object ConvertBack(Object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// Turns a SelectedColor index into a brush of that colour, halfway to white.
    /// </summary>
    public class IntToSolidColorBrushConverterLight : IValueConverter
    {
        public Object Convert(Object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
        {
            Color color = IntToSolidColorBrushConverter.ColorTable[(int)value].Color;
            return new SolidColorBrush(Color.FromArgb(color.A, (byte)((color.R + 255) / 2), (byte)((color.G + 255) / 2), (byte)((color.B + 255) / 2)));
        }

        public Object ConvertBack(Object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
