/*
 * Picks a color for a RatingColor value by looking up a named entry in the application's resource
 * dictionary. RATING and PREDICTED_RATING map to their own keys, while any other enum value or
 * non-enum input uses the BlackColor key.
 */
using FenroTro.AppLogic.Common;
using System;
using System.Globalization;
using System.Resources;
using Xamarin.Forms;

namespace FenroTro.AppContents.Converter
{
    internal class RatingColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // 결과에서 받아오는 코드를, resource에 정의된 명칭으로 맞추는 처리.
            string code = "BlackColor";
            if(value is RatingColor)
            {
                switch((RatingColor)value)
                {
                    case RatingColor.RATING:
                        code = "RatingColor";
                        break;

                    case RatingColor.PREDICTED_RATING:
                        code = "PredictedRatingColor";
                        break;
                }
            }

            // If the chosen key is missing from the application resources, plain black is returned
            // instead.
            if(Application.Current.Resources.TryGetValue(code, out object result))
            {
                return result;
            }

            return Color.Black;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
