/*
 * Forwards rewarded-ad display events to optional actions. Opened, closed and failed-to-show run
 * the base handling first, then invoke their action if set. An earned reward goes to
 * UserEarnedReward with the reward item, so a subscriber can read its amount and type.
 */
using Android.Gms.Ads;
using Android.Gms.Ads.Rewarded;
using Java.Lang;
using System;

namespace FenroTro.Droid.Services
{
    public class AdMobRewardedAdCallback : RewardedAdCallback
    {
        public Action RewardedAdOpened { get; set; }
        public Action RewardedAdClosed { get; set; }
        public Action RewardedAdFailedToShow { get; set; }
        public Action<IRewardItem> UserEarnedReward { get; set; }

        public override void OnRewardedAdOpened()
        {
            base.OnRewardedAdOpened();
            RewardedAdOpened?.Invoke();
        }

        public override void OnRewardedAdClosed()
        {
            base.OnRewardedAdClosed();
            RewardedAdClosed?.Invoke();
        }

        public override void OnRewardedAdFailedToShow(AdError ad_error)
        {
            base.OnRewardedAdFailedToShow(ad_error);
            RewardedAdFailedToShow?.Invoke();
        }

        public override void OnUserEarnedReward(Android.Gms.Ads.Rewarded.IRewardItem reward)
        {
            UserEarnedReward?.Invoke(reward);
        }
    }
}
