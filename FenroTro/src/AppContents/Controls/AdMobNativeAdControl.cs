/*
 * A content view that reserves a 360-unit-tall slot, with an 8-unit margin on the left, top and
 * right. At construction it fills that slot with a faint, centered placeholder text. It also
 * exposes a bindable AdUnitId string that defaults to empty.
 */
using Xamarin.Forms;

namespace FenroTro.AppContents.Controls
{
    public class AdMobNativeAdControl : ContentView
    {
        public AdMobNativeAdControl()
        {
            HeightRequest = 360;
            Margin = new Thickness(8, 8, 8, 0);
            SetPlaceholderContent();
        }

        public string AdUnitId
        {
            get { return (string)GetValue(AdUnitIdProperty); }
            set { SetValue(AdUnitIdProperty, value); }
        }

        public static readonly BindableProperty AdUnitIdProperty =
            BindableProperty.Create(nameof(AdUnitId), typeof(string), typeof(AdMobNativeAdControl), string.Empty);

        /// <summary>
        /// Builds a one-cell Grid holding a large, bold, white label at 30% opacity, centered and
        /// expanding both ways, and assigns it as Content, replacing whatever Content held.
        /// </summary>
        private void SetPlaceholderContent()
        {
            var grid = new Grid();
            var advertisement_label = new Label
            {
                Text = "AD",
                FontSize = 32,
                FontAttributes = FontAttributes.Bold,
                TextColor = Color.White,
                Opacity = 0.3,
                VerticalOptions = new LayoutOptions(LayoutAlignment.Center, true),
                HorizontalOptions = new LayoutOptions(LayoutAlignment.Center, true)
            };
            grid.Children.Add(advertisement_label);
            Content = grid;
        }
    }
}
