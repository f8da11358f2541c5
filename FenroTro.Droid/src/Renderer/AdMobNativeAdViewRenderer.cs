/*
 * Renders the shared native-ad control on Android. On first attach it builds an ad loader for the
 * control's ad unit id. When an ad arrives, the listener inflates the AdMobNative layout into a
 * new UnifiedNativeAdView, fills it through populateUnifiedNativeAdView and sets it as the native
 * control. Errors while building the view are only logged.
 */
using Android.Content;
using Android.Gms.Ads;
using Android.Gms.Ads.Formats;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using FenroTro.AppContents.Controls;
using FenroTro.AppLogic.Common;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(AdMobNativeAdControl), typeof(FenroTro.Droid.Renderer.AdMobNativeAdViewRenderer))]

namespace FenroTro.Droid.Renderer
{
    public partial class AdMobNativeAdViewRenderer : ViewRenderer<AdMobNativeAdControl, UnifiedNativeAdView>
    {
        public AdMobNativeAdViewRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<AdMobNativeAdControl> e)
        {
            base.OnElementChanged(e);

            // Control stays null until an ad arrives and is set, so an element change before then
            // starts another load.
            if (Control == null)
            {
                AdLoader.Builder builder = new AdLoader.Builder(Context, Element.AdUnitId);

                UnifiedNativeAdLoadedListener adLoadedListener = new UnifiedNativeAdLoadedListener();

                // 새로운 UnifiedNativeAd가 로드될 때 호출되는 콜백 함수
                adLoadedListener.OnNativeAdLoaded += (object s, UnifiedNativeAd ad) =>
                {
                    try
                    {
                        UnifiedNativeAdView unifiedNativeAdView = new UnifiedNativeAdView(Context);
                        // Inflate with a root view returns that root, so the cast yields
                        // unifiedNativeAdView itself with the layout added as its child.
                        UnifiedNativeAdView view = (UnifiedNativeAdView)((LayoutInflater)Context.GetSystemService(Context.LayoutInflaterService)).Inflate(Resource.Layout.AdMobNative, unifiedNativeAdView);
                        populateUnifiedNativeAdView(ad, view);
                        SetNativeControl(view);
                    }
                    catch(Exception ex)
                    {
                        LRLog.Format("AdMobNativeAdViewRenderer Error: {0}", ex.Message);
                    }                  
                };
				
                // Registers the listener for unified native ads before Build, so the built loader
                // delivers each loaded ad to it.
                builder.ForUnifiedNativeAd(adLoadedListener);


                AdLoader adLoader = builder.Build();
                adLoader.LoadAd(new AdRequest.Builder().Build());

            }
        }



    }
}
