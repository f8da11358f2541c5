/*
 * Forwards interstitial ad events to optional actions after the base AdListener handling. A load,
 * a close and a failed load each invoke their matching action if it is set.
 */
using Android.Gms.Ads;
using System;


namespace FenroTro.Droid.Services
{
    public class AdMobInterstitialAdListener : AdListener
    {
        readonly InterstitialAd _interstitial_ad;
        public AdMobInterstitialAdListener(InterstitialAd interstitial_ad)
        {
            _interstitial_ad = interstitial_ad;
        }

        public Action AdLoaded { get; set; }
        public Action AdClosed { get; set; }
        public Action AdFailed { get; set; }

        public override void OnAdLoaded()
        {
            base.OnAdLoaded();
            AdLoaded?.Invoke();
        }

        public override void OnAdClosed()
        {
            base.OnAdClosed();
            AdClosed?.Invoke();
        }

        /// <summary>
        /// The error is not passed on, so subscribers only learn that the load failed.
        /// </summary>
        public override void OnAdFailedToLoad(LoadAdError ad_error)
        {
            base.OnAdFailedToLoad(ad_error);
            AdFailed?.Invoke();
        }
    }
}
