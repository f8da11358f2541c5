// Stand-in for Android.Gms.Ads (the ad service is not rebuilt): loads succeed or fail as
// AdNetwork.Fills says, results arrive later on the main looper, a shown ad is recorded and
// closes at once, and a rewarded ad pays one reward.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.OS;

namespace Android.Gms.Ads
{
    public static class AdNetwork
    {
        /// <summary>Whether ad requests are filled.</summary>
        public static bool Fills { get; set; } = true;
        /// <summary>The formats of the ads shown, oldest first.</summary>
        public static readonly List<string> Shown = new List<string>();

        internal static void Later(Action action) => new Handler(Looper.MainLooper).Post(action);
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdError
    {
        public AdError(int code, string message)
        {
            Code = code;
            Message = message;
        }
        public int Code { get; }
        public string Message { get; }
    }

    public class LoadAdError : AdError
    {
        public LoadAdError() : base(3, "No ad was available for this request.")
        {
        }
    }

    public class AdListener
    {
        public virtual void OnAdLoaded()
        {
        }
        public virtual void OnAdOpened()
        {
        }
        public virtual void OnAdClosed()
        {
        }
        public virtual void OnAdFailedToLoad(LoadAdError ad_error)
        {
        }
    }

    public class InterstitialAd
    {
        public InterstitialAd(Context context)
        {
        }
        public string AdUnitId { get; set; }
        public AdListener AdListener { get; set; }
        public bool IsLoaded { get; private set; }

        public void LoadAd(AdRequest request) => AdNetwork.Later(() =>
        {
            IsLoaded = AdNetwork.Fills;
            if (IsLoaded)
            {
                AdListener?.OnAdLoaded();
            }
            else
            {
                AdListener?.OnAdFailedToLoad(new LoadAdError());
            }
        });

        public void Show()
        {
            if (!IsLoaded)
            {
                return;
            }
            IsLoaded = false;
            AdNetwork.Shown.Add("interstitial");
            AdListener?.OnAdOpened();
            AdNetwork.Later(() => AdListener?.OnAdClosed());
        }
    }

    public class AdSize
    {
        public static AdSize SmartBanner { get; } = new AdSize();
    }

    public class AdView : Android.Views.ViewGroup
    {
        public AdView(Context context) : base(context)
        {
        }
        public AdSize AdSize { get; set; }
        public string AdUnitId { get; set; }
        public bool IsLoaded { get; private set; }
        public void LoadAd(AdRequest request) => AdNetwork.Later(() => IsLoaded = AdNetwork.Fills);
    }

    public class AdLoader
    {
        readonly Formats.UnifiedNativeAd.IOnUnifiedNativeAdLoadedListener _listener;

        AdLoader(Formats.UnifiedNativeAd.IOnUnifiedNativeAdLoadedListener listener) => _listener = listener;

        /// <summary>
        /// A load that is not filled calls nothing in this stub, while the real loader reports the
        /// failure to an AdListener given to its builder, which this builder has no way to take.
        /// </summary>
        public void LoadAd(AdRequest request) => AdNetwork.Later(() =>
        {
            if (AdNetwork.Fills)
            {
                _listener?.OnUnifiedNativeAdLoaded(new Formats.UnifiedNativeAd());
            }
        });

        public class Builder
        {
            Formats.UnifiedNativeAd.IOnUnifiedNativeAdLoadedListener _listener;

            public Builder(Context context, string ad_unit_id)
            {
            }

            public Builder ForUnifiedNativeAd(Formats.UnifiedNativeAd.IOnUnifiedNativeAdLoadedListener listener)
            {
                _listener = listener;
                return this;
            }

            public AdLoader Build() => new AdLoader(_listener);
        }
    }
}

namespace Android.Gms.Ads.Formats
{
    public class UnifiedNativeAd
    {
        public interface IOnUnifiedNativeAdLoadedListener
        {
            void OnUnifiedNativeAdLoaded(UnifiedNativeAd ad);
        }

        public string Headline { get; } = "Ad";
        public string Body { get; } = "";
        public string CallToAction { get; } = "Open";
    }

    public class UnifiedNativeAdView : Android.Widget.FrameLayout
    {
        public UnifiedNativeAdView(Context context) : base(context)
        {
        }
        public Android.Views.View HeadlineView { get; set; }
        public Android.Views.View BodyView { get; set; }
        public Android.Views.View CallToActionView { get; set; }
        public UnifiedNativeAd NativeAd { get; private set; }
        public void SetNativeAd(UnifiedNativeAd ad) => NativeAd = ad;
    }
}

namespace Android.Gms.Ads.Rewarded
{
    public interface IRewardItem
    {
        int Amount { get; }
        string Type { get; }
    }

    public class RewardedAdLoadCallback
    {
        public virtual void OnRewardedAdLoaded()
        {
        }
        public virtual void OnRewardedAdFailedToLoad(LoadAdError ad_error)
        {
        }
    }

    public class RewardedAdCallback
    {
        public virtual void OnRewardedAdOpened()
        {
        }
        public virtual void OnRewardedAdClosed()
        {
        }
        public virtual void OnRewardedAdFailedToShow(AdError ad_error)
        {
        }
        public virtual void OnUserEarnedReward(IRewardItem reward)
        {
        }
    }

    public class RewardedAd
    {
        class RewardItem : IRewardItem
        {
            public int Amount => 1;
            public string Type => "reward";
        }

        public RewardedAd(Context context, string ad_unit_id)
        {
        }

        public bool IsLoaded { get; private set; }

        public void LoadAd(AdRequest request, RewardedAdLoadCallback callback) => AdNetwork.Later(() =>
        {
            IsLoaded = AdNetwork.Fills;
            if (IsLoaded)
            {
                callback.OnRewardedAdLoaded();
            }
            else
            {
                callback.OnRewardedAdFailedToLoad(new LoadAdError());
            }
        });

        public void Show(Android.App.Activity activity, RewardedAdCallback callback)
        {
            if (!IsLoaded)
            {
                callback.OnRewardedAdFailedToShow(new AdError(1, "The ad was shown before it had loaded."));
                return;
            }
            IsLoaded = false;
            AdNetwork.Shown.Add("rewarded");
            callback.OnRewardedAdOpened();
            // The reward is paid as soon as the ad is shown. The real SDK pays it only after the
            // user has watched the ad, and a user who closes the ad early gets none.
            callback.OnUserEarnedReward(new RewardItem());
            AdNetwork.Later(callback.OnRewardedAdClosed);
        }
    }
}
