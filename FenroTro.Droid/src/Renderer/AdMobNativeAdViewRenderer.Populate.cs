using Android.Gms.Ads.Formats;
using Android.Widget;

namespace FenroTro.Droid.Renderer
{
    public partial class AdMobNativeAdViewRenderer
    {
        /// <summary>
        /// Puts the ad's texts into the views of the AdMobNative layout and registers those views
        /// with the ad view, so taps on them count as ad clicks.
        /// </summary>
        void populateUnifiedNativeAdView(UnifiedNativeAd native_ad, UnifiedNativeAdView ad_view)
        {
            ad_view.HeadlineView = ad_view.FindViewById<TextView>(Resource.Id.ad_headline);
            ad_view.BodyView = ad_view.FindViewById<TextView>(Resource.Id.ad_body);
            ad_view.CallToActionView = ad_view.FindViewById<Button>(Resource.Id.ad_call_to_action);

            ((TextView)ad_view.HeadlineView).Text = native_ad.Headline;
            ((TextView)ad_view.BodyView).Text = native_ad.Body;
            ((Button)ad_view.CallToActionView).Text = native_ad.CallToAction;

            ad_view.SetNativeAd(native_ad);
        }
    }
}
