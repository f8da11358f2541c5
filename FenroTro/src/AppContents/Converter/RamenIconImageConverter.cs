/*
 * Builds an icon URL by prefixing the bound value's text with the configured image base URL, or by
 * returning the text alone when no base is set. A null value stays null, and ConvertBack returns
 * null.
 */
using System;
using System.Globalization;
using FenroTro.AppLogic.Common;
using Xamarin.Forms;

namespace FenroTro.AppContents.Converter
{
    internal class RamenIconImageConverter : IValueConverter
    {

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is null) { return null; }

            string url = "";
            if (Config.Get.Url_image_base.IsNullorEmpty() == false)
            {
                url = Config.Get.Url_image_base;
            }

            url += value.ToString();
            return url;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }

}
