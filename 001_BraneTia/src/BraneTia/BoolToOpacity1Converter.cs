using System;
using System.Windows.Data;

namespace BraneTia
{
    /// <summary>
    /// IsSelected to Opacity: a selected element's button icon is fully opaque, any other is half
    /// transparent (the icon's own default).
    /// </summary>
    [ValueConversion(typeof(bool), typeof(double))]
    public class BoolToOpacity1Converter : IValueConverter
    {
        public object Convert(object value, Type targetType,
           object parameter, System.Globalization.CultureInfo culture)
        {
            return (value is bool && (bool)value) ? 1.0 : 0.5;
        }

        public object ConvertBack(object value, Type targetType,
           object parameter, System.Globalization.CultureInfo culture)
        {
            // Only one-way bindings are supported.
            throw new NotSupportedException("Cannot convert back");
        }
    }
}
