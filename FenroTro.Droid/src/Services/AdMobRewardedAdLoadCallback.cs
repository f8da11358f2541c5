/*
 * Forwards rewarded-ad load results to optional actions after the base handling. A successful load
 * invokes RewardedAdLoaded and a failed load invokes RewardedAdFailedToLoad, without passing on
 * the error.
 */
using Android.Gms.Ads;
using Android.Gms.Ads.Rewarded;
using System;

namespace FenroTro.Droid.Services
{
    public class AdMobRewardedAdLoadCallback : RewardedAdLoadCallback
    {
      

        public Action RewardedAdLoaded { get; set; }
        public Action RewardedAdFailedToLoad { get; set; }

        public override void OnRewardedAdLoaded()
        {
            base.OnRewardedAdLoaded();
            RewardedAdLoaded?.Invoke();
        }

        public override void OnRewardedAdFailedToLoad(LoadAdError ad_error)
        {
            base.OnRewardedAdFailedToLoad(ad_error);
            RewardedAdFailedToLoad?.Invoke();
        }

  
    }
}
