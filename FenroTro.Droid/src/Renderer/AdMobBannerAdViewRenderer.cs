/*
 * Renders the shared banner-ad control on Android as a smart-banner AdView. On first attach it
 * creates the view with the control's ad unit id, starts a load, and sets the control's height
 * from the screen height in dp, so the Forms layout reserves room for the banner.
 */
using Android.Content;
using Android.Gms.Ads;
using Android.OS;
using FenroTro.AppContents.Controls;
using FenroTro.AppLogic.Common;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(AdMobBannerAdControl), typeof(FenroTro.Droid.Renderer.AdMobBannerAdViewRenderer))]

namespace FenroTro.Droid.Renderer
{
    public class AdMobBannerAdViewRenderer :  ViewRenderer<AdMobBannerAdControl, AdView>
    {
        public AdMobBannerAdViewRenderer(Context context) : base(context)
        {
        }

        int GetSmartBannerDpHeight()
        {
            // Converts pixels to dp. For example, 1920 px at density 3 gives 640 dp, which picks a
            // height of 62.
            float screenHeight = Resources.DisplayMetrics.HeightPixels / Resources.DisplayMetrics.Density;

            if (screenHeight <= 400)
            {
                return 40;
            }
            else if (screenHeight <= 720)
            {
                return 62;
            }
            else
            {
                return 102;
            }
        }

        protected override void OnElementChanged(ElementChangedEventArgs<AdMobBannerAdControl> e)
        {

            base.OnElementChanged(e);

            if (Control == null)
            {
                AdView adView = new AdView(Context)
                {
                    AdSize = AdSize.SmartBanner,
                    AdUnitId = Element.AdUnitId,
            };

                adView.LoadAd(new AdRequest.Builder().Build());

                Element.HeightRequest = GetSmartBannerDpHeight();

                SetNativeControl(adView);
            }
        }
    }
}
