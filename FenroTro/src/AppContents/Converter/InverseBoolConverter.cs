/*
 * Negates a bound boolean one way only: any non-bool input, null included, throws
 * InvalidOperationException, and ConvertBack returns null instead of negating back.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace FenroTro.AppContents.Converter
{
    internal class InverseBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is bool))
                throw new InvalidOperationException("The target must be a boolean");
            return !(bool)value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
