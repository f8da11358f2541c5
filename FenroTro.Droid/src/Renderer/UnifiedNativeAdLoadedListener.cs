/*
 * Adapts the SDK's native-ad-loaded callback to a C# event handler: each loaded ad is passed to
 * OnNativeAdLoaded, if set, with this listener as sender.
 */
using Android.Gms.Ads;
using Android.Gms.Ads.Formats;
using Android.Runtime;
using System;

namespace FenroTro.Droid.Renderer
{
    public class UnifiedNativeAdLoadedListener : AdListener, UnifiedNativeAd.IOnUnifiedNativeAdLoadedListener
    {
        public void OnUnifiedNativeAdLoaded(UnifiedNativeAd ad)
        {
            OnNativeAdLoaded?.Invoke(this, ad);
        }

        public EventHandler<UnifiedNativeAd> OnNativeAdLoaded { get; set; }
    }
}
