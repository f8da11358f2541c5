/*
 * A launcher splash activity, kept out of the back stack by NoHistory, that forwards to
 * MainActivity. When resumed, it starts MainActivity at once unless wait_millisecond is positive.
 * In that case it first waits that long on a background task.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using System.Threading.Tasks;
using Android.Util;
using System;
using Xamarin.Forms.Platform.Android;

namespace FenroTro.Droid
{
    [Activity(Theme = "@style/Splash", MainLauncher = true, NoHistory = true)]
    public class SplashActivity : FormsAppCompatActivity
    {
        static readonly string TAG = "X:" + typeof(SplashActivity).Name;
        /// <summary>
        /// A positive value selects the delayed path, and zero or less starts MainActivity
        /// immediately.
        /// </summary>
        int wait_millisecond;
        public override void OnCreate(Bundle savedInstanceState, PersistableBundle persistentState)
        {
            base.OnCreate(savedInstanceState, persistentState);
            Log.Debug(TAG, "SplashActivity.OnCreate");
        }

        protected override void OnResume()
        {
            base.OnResume();
            Log.Debug(TAG, "SplashActivity.OnResume");

            if (wait_millisecond <= 0)
            {
                StartActivity(new Intent(Android.App.Application.Context, typeof(MainActivity)));
                return;
            }

            // The wait runs off the UI thread so the splash theme stays visible meanwhile.
            Task startupWork = new Task(() => { SimulateStartup(); });
            startupWork.Start();
        }

        /// <summary>
        /// The back button is swallowed so the splash cannot be left before MainActivity opens.
        /// </summary>
        public override void OnBackPressed() { }

        async void SimulateStartup()
        {
            Log.Debug(TAG, "Performing some startup work that takes a bit of time.");
            await Task.Delay(wait_millisecond); // Simulate a bit of startup work.
            Log.Debug(TAG, "Startup work is finished - starting MainActivity.");
            StartActivity(new Intent(Android.App.Application.Context, typeof(MainActivity)));
        }
    }
}
