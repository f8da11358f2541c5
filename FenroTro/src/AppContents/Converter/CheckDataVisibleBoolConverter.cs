/*
 * Turns any bound value into a presence flag: null and empty strings give false, and everything
 * else gives true. Converting back always yields null.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace FenroTro.AppContents.Converter
{
    internal class CheckDataVisibleBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is string str_value)
            {
                if (string.IsNullOrEmpty(str_value))
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            else if (value is null)
            {
                return false;
            }

            // Non-null, non-string values reach here and count as present, so 0 or false also give
            // true.
            return true;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
