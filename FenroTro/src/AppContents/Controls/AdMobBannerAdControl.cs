/*
 * A plain Xamarin.Forms view with no drawing of its own that carries one bindable string,
 * AdUnitId, which defaults to empty.
 */
using Xamarin.Forms;

namespace FenroTro.AppContents.Controls
{
    public class AdMobBannerAdControl : Xamarin.Forms.View
    {
        public string AdUnitId
        {
            get { return (string)GetValue(AdUnitIdProperty); }
            set { SetValue(AdUnitIdProperty, value); }
        }

        public static readonly BindableProperty AdUnitIdProperty =
            BindableProperty.Create(nameof(AdUnitId), typeof(string), typeof(AdMobBannerAdControl), string.Empty);
    }
}
