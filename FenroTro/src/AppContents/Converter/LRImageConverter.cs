using System;
using System.Globalization;
using FenroTro.AppLogic.Common;
using Xamarin.Forms;

namespace FenroTro.AppContents.Converter
{
    public class LRImageConverter : IValueConverter
    {
        private const string _prefix_path_embedded_image = "resource://";
        private readonly static int _prefix_path_compare_length = _prefix_path_embedded_image.Length;

        private const string _prefix_parent_path_embedded_image = "FenroTro.AppRes.";
        private readonly static int _prefix_parent_path_compare_length = _prefix_parent_path_embedded_image.Length;

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is null) { return null; }

            var image_res_path = value.ToString();
            // Compares at most the prefix length from the start of each string, so an input
            // shorter than the prefix, such as "res", compares unequal and falls through to the
            // later cases.
            if (string.Compare(image_res_path, 0, _prefix_path_embedded_image, 0, _prefix_path_compare_length) == 0)
            {
                return image_res_path;
            }
            else if (string.Compare(image_res_path, 0, _prefix_parent_path_embedded_image, 0, _prefix_parent_path_compare_length) == 0)
            {
                // For example, "FenroTro.AppRes.Images.a.png" is loaded from the embedded
                // resources by that full name.
                return ImageSource.FromResource(image_res_path);
            }

            // With no base configured the result is the bare value, so "a.png" stays "a.png";
            // otherwise it becomes base + "a.png".
            string url = "";
            if (Config.Get.Url_image_base.IsNullorEmpty() == false)
            {
                url = Config.Get.Url_image_base;
            }

            url += image_res_path;
            return url;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
