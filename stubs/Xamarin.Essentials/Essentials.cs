// Stand-in for the device side of Xamarin.Essentials (Vibration, Permissions, DeviceInfo, Share):
// the device keeps what it is asked for, so the host can print it. Permission requests go through
// the Android side (Platform in stubs/Android), which Platform.Init sets up.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public class FeatureNotSupportedException : NotSupportedException
    {
    }

    public enum PermissionStatus { Unknown, Denied, Disabled, Granted, Restricted }

    public static class Permissions
    {
        public static readonly Dictionary<Type, PermissionStatus> States = new Dictionary<Type, PermissionStatus>();

        /// <summary>Asks the platform for an Android permission; set by Platform.Init on Android.</summary>
        internal static Func<string, Task<bool>> Platform_request;

        public abstract class BasePermission
        {
            internal virtual string Android_permission => null;

            public virtual Task<PermissionStatus> CheckStatusAsync()
                => Task.FromResult(States.TryGetValue(GetType(), out var status) ? status : PermissionStatus.Unknown);

            public virtual async Task<PermissionStatus> RequestAsync()
            {
                if (Platform_request == null)
                {
                    throw new NullReferenceException("A permission was requested before Platform.Init ran, so no activity can ask for it.");
                }
                var status = await Platform_request(Android_permission) ? PermissionStatus.Granted : PermissionStatus.Denied;
                States[GetType()] = status;
                return status;
            }

            public virtual bool ShouldShowRationale()
                => States.TryGetValue(GetType(), out var status) && status == PermissionStatus.Denied;
        }

        public class Camera : BasePermission
        {
            internal override string Android_permission => "android.permission.CAMERA";
        }
    }

    public static class Vibration
    {
        static DateTime _until;

        /// <summary>Every vibration asked for, oldest first.</summary>
        public static readonly List<TimeSpan> Requests = new List<TimeSpan>();
        public static bool Is_vibrating => DateTime.UtcNow < _until;

        public static void Vibrate(TimeSpan duration)
        {
            Requests.Add(duration);
            _until = DateTime.UtcNow + duration;
        }

        public static void Cancel() => _until = DateTime.MinValue;
    }

    public readonly struct DevicePlatform : IEquatable<DevicePlatform>
    {
        readonly string _name;
        DevicePlatform(string name) => _name = name;
        public static DevicePlatform Android { get; } = new DevicePlatform("Android");
        public static DevicePlatform iOS { get; } = new DevicePlatform("iOS");
        public bool Equals(DevicePlatform other) => _name == other._name;
        public override bool Equals(object obj) => obj is DevicePlatform other && Equals(other);
        public override int GetHashCode() => _name?.GetHashCode() ?? 0;
        public override string ToString() => _name;
        public static bool operator ==(DevicePlatform left, DevicePlatform right) => left.Equals(right);
        public static bool operator !=(DevicePlatform left, DevicePlatform right) => !left.Equals(right);
    }

    public static class DeviceInfo
    {
        /// <summary>
        /// Fixed to Android here; Xamarin.Essentials reports the platform the app runs on.
        /// </summary>
        public static DevicePlatform Platform { get; } = DevicePlatform.Android;
    }

    public class ShareTextRequest
    {
        public string Title { get; set; }
        public string Uri { get; set; }
    }

    public static class Share
    {
        public static readonly List<ShareTextRequest> Requests = new List<ShareTextRequest>();

        public static Task RequestAsync(ShareTextRequest request)
        {
            // Nothing is shown to the user; the request is only recorded, where Xamarin.Essentials
            // opens the system share sheet.
            Requests.Add(request);
            return Task.CompletedTask;
        }
    }
}
