/*
 * Manages one interstitial ad and one rewarded ad and registers itself as the Android ad service.
 * For the interstitial, a ready call creates the ad with the configured unit id, attaches a
 * listener and loads it, and its task completes with the first load result. Closing the
 * interstitial reloads the same ad, and a failed load drops it so the next call starts over. For
 * the rewarded ad, a ready call starts a load without waiting, and display shows the ad only once
 * it has loaded. Closing the rewarded ad loads a new one, and an earned reward is sent on as a
 * command with its amount and type.
 */
using Android.Gms.Ads.Rewarded;
using Android.Gms.Ads;
using FenroTro.AppContents.Model;
using FenroTro.AppLogic.Common;
using FenroTro.Services;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

[assembly: Dependency(typeof(FenroTro.Droid.Services.AdmobService))]

namespace FenroTro.Droid.Services
{
    /// <summary>
    /// Admob Service for Android
    ///
    /// </summary>
    public class AdmobService : IAdmobService
    {
		#region Interstitial AD

        /// <summary>
        /// Interstitial Ad
        ///
        /// </summary>
        InterstitialAd _interstitial_ad;

        /// <summary>
        /// Ready Interstitial Ad
        ///
        /// </summary>
        /// <returns>
        /// True : success
        /// </returns>
        public Task ReadyInterstitialAd()
        {
            // A non-null ad only means it was created, not that it loaded. A load that is still
            // running also returns true here; a failed load has dropped the ad.
            if (_interstitial_ad != null)
            {//Already created
                return Task.FromResult(true);
            }

            string id = Util.GetInterstitialAdIdInAD();
            // An empty or missing id leaves the ad unset and reports false without loading.
            if (id.IsNullorEmpty())
            {
                return Task.FromResult(false);
            }

            // The source completes from the listener callbacks, not from this method. TrySetResult
            // ignores later results, such as the reload after a close, instead of throwing.
            TaskCompletionSource<bool> task = new TaskCompletionSource<bool>();
            _interstitial_ad = new InterstitialAd(MainActivity.Instance);
            _interstitial_ad.AdUnitId = id;
            AdMobInterstitialAdListener listener = new AdMobInterstitialAdListener(_interstitial_ad);

            listener.AdLoaded = () => { AdLoadedInterstitialAd(); task.TrySetResult(true); };
            listener.AdClosed = AdClosedInterstitialAd;
            listener.AdFailed = () => { AdFailedInterstitialAd(); task.TrySetResult(false); };

            _interstitial_ad.AdListener = listener;


            LoadNewInterstitialAD();
            // The returned task finishes once the first load succeeds or fails.
            return Task.WhenAll(task.Task);
        }

        /// <summary>
        /// Load New Interstitial AD
        ///
        /// </summary>
        private void LoadNewInterstitialAD()
        {
            if (_interstitial_ad is null)
            {
                return;
            }
            _interstitial_ad.LoadAd(new AdRequest.Builder().Build());
        }

        /// <summary>
        /// Display Interstitial Ad
        ///
        /// </summary>
        public async Task DisplayInterstitialAd()
        {
            if (_interstitial_ad == null)
            {
                // Waits for the new ad's load, so a freshly created ad can show in the same call.
                // A failed load leaves the field null, and nothing is shown.
                await ReadyInterstitialAd();
            }

            // An ad still loading from an earlier call is skipped rather than awaited.
            if (_interstitial_ad != null && _interstitial_ad.IsLoaded)
            {
                _interstitial_ad.Show();
            }
        }

        /// <summary>
        /// Ad Loaded Interstitial Ad
        ///
        /// </summary>
        void AdLoadedInterstitialAd()
        {
        }

        /// <summary>
        /// Ad Closed Interstitial Ad
        ///
        /// </summary>
        void AdClosedInterstitialAd()
        {
            // Reloads the same ad object so the next display has a loaded ad.
            LoadNewInterstitialAD();
        }

        /// <summary>
        /// Ad Failed Interstitial Ad
        ///
        /// </summary>
        void AdFailedInterstitialAd()
        {
            // Dropped, so the next display call creates and loads a new ad.
            _interstitial_ad = null;
        }
        #endregion

        #region Rewarded AD
        RewardedAd _rewarded_ad;

        public Task ReadyRewardedAd()
        {
            if (_rewarded_ad != null)
            {
                return Task.FromResult(true);
            }

            // The load runs in the background and the task reports true at once, even when no id
            // is configured and nothing loads.
            LoadNewRewardedAd();
            return Task.FromResult(true);
        }

        private bool LoadNewRewardedAd()
        {
            // Cleared first so that a missing id leaves no ad behind, and IsReadyRewardedAd then
            // reports false.
            _rewarded_ad = null;

            string id = Util.GetRewardedAdIdInAD();
            if (id.IsNullorEmpty())
            {
                return false;
            }

            // Each load creates a new RewardedAd object, so a shown ad is replaced rather than
            // reloaded.
            _rewarded_ad = new RewardedAd(MainActivity.Instance, id);
            AdMobRewardedAdLoadCallback callback = new AdMobRewardedAdLoadCallback();

            callback.RewardedAdLoaded = RewardedAdLoaded;
            callback.RewardedAdFailedToLoad = RewardedAdFailedToLoad;

            _rewarded_ad.LoadAd(new AdRequest.Builder().Build(), callback);
            
            return true;
        }

        public Task DisplayRewardedAd()
        {
            if (_rewarded_ad is null)
            {
                return Task.FromResult(false);
            }

            // A load still in progress makes the display report false instead of waiting.
            if (_rewarded_ad.IsLoaded == false)
            {
                return Task.FromResult(false);
            }

            // Each show gets a new callback that routes this show's events to the handlers below.
            AdMobRewardedAdCallback callback = new AdMobRewardedAdCallback();
            callback.RewardedAdOpened = RewardedAdOpenedInRewardedAd;
            callback.RewardedAdClosed = RewardedAdClosedInRewardedAd;
            callback.RewardedAdFailedToShow = RewardedAdFailedToShowInRewardedAd;
            callback.UserEarnedReward = UserEarnedRewardInRewardedAd;

            _rewarded_ad.Show(MainActivity.Instance, callback);

            return Task.FromResult(true);
        }

        public bool IsReadyRewardedAd()
        {
            if(_rewarded_ad is null)
            {
                return false;
            }

            return _rewarded_ad.IsLoaded;
        }

        private void RewardedAdLoaded()
        {
        }

        private void RewardedAdFailedToLoad()
        {
            // Dropped, so the next ReadyRewardedAd call loads a new ad.
            _rewarded_ad = null;
        }


        private void RewardedAdOpenedInRewardedAd()
        {
        }

        private void RewardedAdClosedInRewardedAd()
        {
            // Replaces the shown ad with a new load so the next display can have one ready.
            LoadNewRewardedAd();
        }

        private void RewardedAdFailedToShowInRewardedAd()
        {

        }

        private void UserEarnedRewardInRewardedAd(IRewardItem reward)
        {
            // Granted AdmobUserEarnedRewardData
            Util.TMCSendByCMD(new AdmobUserEarnedRewardData(reward.Amount, reward.Type), ClassCmdID.RECEIVE_REWARD_IN_REWARDED_AD);
        }

        #endregion
    }
}
