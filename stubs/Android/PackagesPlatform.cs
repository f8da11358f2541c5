// Stand-in for the Android assemblies of Rg.Plugins.Popup, Xamarin.Essentials, FFImageLoading.Forms
// (FFImageLoading.Forms.Platform) and ZXing.Net.Mobile.Forms (ZXing.Net.Mobile.Forms.Android): the
// Init members MainActivity calls and the permission result it hands on. The shared parts are the
// stand-ins of the same names in stubs/.
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Xamarin.Forms.Internals;

namespace Rg.Plugins.Popup
{
    public static class Popup
    {
        public static void Init(Context context) => Services.PopupNavigation.Is_initialized = true;
    }
}

namespace Xamarin.Essentials
{
    public static class Platform
    {
        static readonly Dictionary<int, TaskCompletionSource<Permission[]>> _requests = new Dictionary<int, TaskCompletionSource<Permission[]>>();
        static int _next_request_code = 1;

        /// <summary>From here on permission requests go through the current activity.</summary>
        public static void Init(Activity activity, Bundle bundle) => Permissions.Platform_request = RequestAsync;

        static async Task<bool> RequestAsync(string permission)
        {
            var request = new TaskCompletionSource<Permission[]>();
            int request_code = _next_request_code++;
            _requests[request_code] = request;
            ActivityStack.Top.RequestPermissions(new[] { permission }, request_code);
            return (await request.Task).All(result => result == Permission.Granted);
        }

        public static void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
            if (_requests.Remove(requestCode, out var request))
            {
                request.TrySetResult(grantResults);
            }
        }
    }
}

namespace FFImageLoading.Forms.Platform
{
    public class CachedImageRenderer
    {
        /// <summary>Registers the renderer; until then Forms finds none for CachedImage.</summary>
        public static void Init(bool? enableFastRenderer) => Registrar.Registered.Register(typeof(CachedImage), typeof(CachedImageRenderer));
    }
}

namespace ZXing.Net.Mobile.Forms.Android
{
    public class ZXingScannerViewRenderer
    {
    }

    public static class Platform
    {
        /// <summary>Registers the renderer; until then Forms finds none for ZXingScannerView.</summary>
        public static void Init() => Registrar.Registered.Register(typeof(ZXingScannerView), typeof(ZXingScannerViewRenderer));
    }
}
