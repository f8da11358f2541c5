using Android.App;
using Android.Content.PM;
using Android.OS;
using FenroTro.AppLogic.Common;
using FenroTro.Droid.Handler;
using FenroTro.Droid.TouchTracking;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace FenroTro.Droid
{
    /// <summary>
    /// Hosts the Forms app. Started from a notification, it carries the ramen number in the
    /// notification's data extra and opens that ramen's timer.
    /// </summary>
    [Activity(Label = "FenroTro", Icon = "@drawable/goku_black", Theme = "@style/MainTheme", ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation)]
    public class MainActivity : FormsAppCompatActivity
    {
        public static MainActivity Instance { get; private set; }

        public BackPressCloseHandler Handler_back_press_close { get; private set; }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            Instance = this;
            Handler_back_press_close = new BackPressCloseHandler(this);

            Rg.Plugins.Popup.Popup.Init(this);
            Xamarin.Essentials.Platform.Init(this, savedInstanceState);
            Forms.Init(this, savedInstanceState);
            FFImageLoading.Forms.Platform.CachedImageRenderer.Init(true);
            ZXing.Net.Mobile.Forms.Android.Platform.Init();

            string data = Intent?.GetStringExtra(AndroidNotificationManager.DataKey);
            LoadApplication(data == null ? new App() : new App(AppCreationType.NOTIFICATION, data));
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
            Xamarin.Essentials.Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }

        public void SetStatusBarColor(Color color)
        {
            Window.SetStatusBarColor(color.ToAndroid());
        }

        /// <summary>
        /// On the root page a back press goes to the close handler (toast, then close within 2 s);
        /// elsewhere the pages handle it.
        /// </summary>
        public override void OnBackPressed()
        {
            if (LRUtilAndroid.IsEndCurrentPage())
            {
                Handler_back_press_close.OnBackPressed();
                return;
            }
            base.OnBackPressed();
        }
    }
}
