// Stand-in for Mono.Android: the Android API members FenroTro.Droid calls, with the part of the
// system they reach (main looper, activity stack and lifecycle, alarms, notifications, toasts,
// window). Written from the callers; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace Java.Lang
{
    public interface ICharSequence
    {
    }

    public class String : ICharSequence
    {
        readonly string _value;
        public String(string value) => _value = value;
        public override string ToString() => _value;
    }

    public static class JavaSystem
    {
        public static long CurrentTimeMillis() => DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
    }
}

namespace Java.Util
{
    public class Locale
    {
        readonly string _name;
        public Locale(string name) => _name = name;
        /// <summary>The device locale, e.g. ja_JP.</summary>
        public static Locale Default { get; set; } = new Locale("ja_JP");
        public override string ToString() => _name;
    }
}

namespace Android.Runtime
{
    public static class ResourceIdManager
    {
        /// <summary>
        /// Does nothing in this stub. In Xamarin.Android this call updates the resource id values
        /// from referenced libraries.
        /// </summary>
        public static void UpdateIdValues()
        {
        }
    }
}

namespace Android.Util
{
    public static class Log
    {
        /// <summary>
        /// Always returns 0 here. Android's Log.d returns the number of bytes written.
        /// </summary>
        public static int Debug(string tag, string msg)
        {
            Console.Error.WriteLine($"D/{tag}: {msg}");
            return 0;
        }
    }
}

namespace Android.OS
{
    public class Bundle
    {
    }

    public class PersistableBundle
    {
    }

    public enum BuildVersionCodes { Lollipop = 21, M = 23, N = 24, O = 26, P = 28, Q = 29, R = 30 }

    public static class Build
    {
        public static class VERSION
        {
            /// <summary>
            /// Fixed at R (API 30), so every version check in the app takes its API 30 path,
            /// whatever device is being imitated.
            /// </summary>
            public static BuildVersionCodes SdkInt => BuildVersionCodes.R;
        }
    }

    /// <summary>The main thread's message queue: posted work runs in order, delayed work when due.</summary>
    public sealed class Looper
    {
        readonly object _lock = new object();
        readonly List<(DateTime due, long seq, Action action)> _queue = new List<(DateTime, long, Action)>();
        long _seq;
        bool _running_message;

        public static Looper MainLooper { get; private set; }
        public Thread Thread { get; private set; }

        /// <summary>Makes the main looper and runs it on a new thread.</summary>
        public static Looper StartMainLooper()
        {
            var looper = new Looper();
            MainLooper = looper;
            looper.Thread = new Thread(looper.Loop) { Name = "main", IsBackground = true };
            looper.Thread.Start();
            return looper;
        }

        internal void Enqueue(Action action, TimeSpan delay)
        {
            lock (_lock)
            {
                _queue.Add((DateTime.UtcNow + delay, _seq++, action));
                Monitor.PulseAll(_lock);
            }
        }

        /// <summary>Waits until no message is due and none is running.</summary>
        public void WaitIdle()
        {
            lock (_lock)
            {
                while (_running_message || _queue.Any(item => item.due <= DateTime.UtcNow))
                {
                    Monitor.Wait(_lock, 10);
                }
            }
        }

        void Loop()
        {
            SynchronizationContext.SetSynchronizationContext(new LooperSynchronizationContext(this));
            while (true)
            {
                Action action;
                lock (_lock)
                {
                    while (true)
                    {
                        var now = DateTime.UtcNow;
                        var next = _queue.OrderBy(item => item.due).ThenBy(item => item.seq).FirstOrDefault();
                        if (next.action != null && next.due <= now)
                        {
                            _queue.Remove(next);
                            action = next.action;
                            _running_message = true;
                            break;
                        }
                        Monitor.Wait(_lock, next.action == null ? 100 : Math.Max(1, (int)(next.due - now).TotalMilliseconds));
                    }
                }
                try
                {
                    action();
                }
                catch (Exception ex)
                {
                    // An exception thrown by a message is printed, and the loop goes on with the
                    // next message. On Android, an uncaught exception on the main thread ends the
                    // app's process.
                    Console.Error.WriteLine($"E/AndroidRuntime: {ex}");
                }
                finally
                {
                    lock (_lock)
                    {
                        _running_message = false;
                        Monitor.PulseAll(_lock);
                    }
                }
            }
        }

        sealed class LooperSynchronizationContext : SynchronizationContext
        {
            readonly Looper _looper;
            public LooperSynchronizationContext(Looper looper) => _looper = looper;
            public override void Post(SendOrPostCallback d, object state) => _looper.Enqueue(() => d(state), TimeSpan.Zero);
            public override void Send(SendOrPostCallback d, object state)
            {
                if (Thread.CurrentThread == _looper.Thread)
                {
                    d(state);
                    return;
                }
                using (var done = new ManualResetEventSlim())
                {
                    _looper.Enqueue(() => { try { d(state); } finally { done.Set(); } }, TimeSpan.Zero);
                    done.Wait();
                }
            }
            public override SynchronizationContext CreateCopy() => this;
        }
    }

    public class Handler
    {
        readonly Looper _looper;
        public Handler(Looper looper) => _looper = looper;
        public bool Post(Action action) => PostDelayed(action, 0);
        /// <summary>
        /// Always returns true. Android's Handler returns false when the looper is quitting.
        /// </summary>
        public bool PostDelayed(Action action, long delay_millis)
        {
            _looper.Enqueue(action, TimeSpan.FromMilliseconds(delay_millis));
            return true;
        }
    }
}

namespace Android.Graphics
{
    public struct Color
    {
        public Color(int r, int g, int b, int a)
        {
            R = (byte)r;
            G = (byte)g;
            B = (byte)b;
            A = (byte)a;
        }
        public byte R { get; }
        public byte G { get; }
        public byte B { get; }
        public byte A { get; }
        public override string ToString() => $"#{R:X2}{G:X2}{B:X2}";
    }
}

namespace Android.Content.Res
{
    public class DisplayMetrics
    {
        /// <summary>
        /// Fixed values (1920 pixels tall, density 3), not taken from any screen.
        /// </summary>
        public int HeightPixels { get; } = 1920;
        public float Density { get; } = 3f;
    }

    public class Resources
    {
        public DisplayMetrics DisplayMetrics { get; } = new DisplayMetrics();
    }
}

namespace Android.Content.PM
{
    [Flags]
    public enum ConfigChanges { Orientation = 0x80, ScreenSize = 0x400 }

    public enum Permission { Denied = -1, Granted = 0 }
}

namespace Android.Content
{
    using Android.App;

    public class Context
    {
        public const string AlarmService = "alarm";
        public const string NotificationService = "notification";
        public const string LayoutInflaterService = "layout_inflater";

        public Android.Content.Res.Resources Resources { get; } = new Android.Content.Res.Resources();

        public object GetSystemService(string name)
        {
            switch (name)
            {
                case AlarmService: return AlarmManager.Instance;
                case NotificationService: return NotificationManager.Instance;
                case LayoutInflaterService: return new Android.Views.LayoutInflater();
                // Only the three names above are known. Any other service name, such as the
                // vibrator, gives null here, while Android returns that service.
                default: return null;
            }
        }

        public void StartActivity(Intent intent) => ActivityStack.Start(intent);
    }

    public class Intent
    {
        readonly Dictionary<string, object> _extras = new Dictionary<string, object>();

        public Intent(Context context, Type type) => Component = type;

        public Type Component { get; }

        public Intent PutExtra(string name, int value) { _extras[name] = value; return this; }
        public Intent PutExtra(string name, string value) { _extras[name] = value; return this; }
        public string GetStringExtra(string name) => _extras.TryGetValue(name, out var value) ? value as string : null;
        public int GetIntExtra(string name, int default_value) => _extras.TryGetValue(name, out var value) && value is int number ? number : default_value;

        internal void CopyExtrasFrom(Intent other)
        {
            _extras.Clear();
            foreach (var extra in other._extras)
            {
                _extras[extra.Key] = extra.Value;
            }
        }
    }

    public abstract class BroadcastReceiver
    {
        public abstract void OnReceive(Context context, Intent intent);
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class BroadcastReceiverAttribute : Attribute
    {
        public bool Enabled { get; set; }
        public bool Exported { get; set; }
    }
}

namespace Android.Views
{
    using Android.Content;

    public class View
    {
        public View(Context context) => Context = context;
        public Context Context { get; }
        public Android.Content.Res.Resources Resources => Context.Resources;
        public int Id { get; set; }

        /// <summary>This view if it has the id; views here hold no children.</summary>
        public T FindViewById<T>(int id) where T : View => Id == id ? this as T : null;
    }

    public class ViewGroup : View
    {
        public ViewGroup(Context context) : base(context)
        {
        }
    }

    public class LayoutInflater
    {
        /// <summary>Inflates a layout into root; the layouts are resource files this stand-in does not read, so root comes back as it is.</summary>
        public View Inflate(int resource, ViewGroup root) => root;
    }

    public class Window
    {
        public Android.Graphics.Color? StatusBarColor { get; private set; }
        public void SetStatusBarColor(Android.Graphics.Color color) => StatusBarColor = color;
    }
}

namespace Android.Widget
{
    using Android.Content;

    public enum ToastLength { Short = 0, Long = 1 }

    public class Toast
    {
        /// <summary>Every toast shown, oldest first.</summary>
        public static readonly List<Toast> Shown = new List<Toast>();

        Toast(string text, ToastLength duration)
        {
            Text = text;
            Duration = duration;
        }

        public string Text { get; }
        public ToastLength Duration { get; }
        public bool Is_cancelled { get; private set; }

        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast(text, duration);
        public void Show() { lock (Shown) Shown.Add(this); }
        public void Cancel() => Is_cancelled = true;
    }

    public class FrameLayout : Android.Views.ViewGroup
    {
        public FrameLayout(Context context) : base(context)
        {
        }
    }

    public class TextView : Android.Views.View
    {
        public TextView(Context context) : base(context)
        {
        }
        public string Text { get; set; }
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context)
        {
        }
    }
}

namespace Android.App
{
    using Android.Content;
    using Android.OS;

    public class Application : Context
    {
        public static Context Context { get; } = new Application();

        /// <summary>The app's private files folder.</summary>
        public static string Files_dir { get; set; } = System.IO.Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "FenroTro");
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
        public bool MainLauncher { get; set; }
        public bool NoHistory { get; set; }
        public Android.Content.PM.ConfigChanges ConfigurationChanges { get; set; }
    }

    public class Activity : Context
    {
        public Intent Intent { get; internal set; }
        public Android.Views.Window Window { get; } = new Android.Views.Window();
        public bool IsFinishing { get; private set; }

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        public virtual void OnCreate(Bundle savedInstanceState, PersistableBundle persistentState)
        {
        }

        protected virtual void OnStart()
        {
        }

        protected virtual void OnRestart()
        {
        }

        protected virtual void OnResume()
        {
        }

        protected virtual void OnPause()
        {
        }

        protected virtual void OnStop()
        {
        }

        protected virtual void OnDestroy()
        {
        }

        public virtual void OnBackPressed() => Finish();

        /// <summary>The system asks the user and answers through OnRequestPermissionsResult.</summary>
        public void RequestPermissions(string[] permissions, int requestCode) => ActivityStack.RequestPermissions(this, permissions, requestCode);

        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Android.Content.PM.Permission[] grantResults)
        {
        }

        public void Finish()
        {
            if (IsFinishing)
            {
                return;
            }
            IsFinishing = true;
            ActivityStack.Finish(this);
        }

        /// <summary>Finishes this activity and those below it in the task.</summary>
        public void FinishAffinity()
        {
            foreach (var activity in ActivityStack.Activities.TakeWhile(activity => activity != this).Append(this).ToList())
            {
                activity.Finish();
            }
        }

        /// <summary>
        /// The saved-state bundle is always null, so an activity here always starts as if new,
        /// never as if recreated after its process died.
        /// </summary>
        internal void PerformCreate() => OnCreate(null);
        internal void PerformStart() => OnStart();
        internal void PerformRestart() => OnRestart();
        internal void PerformResume() => OnResume();
        internal void PerformPause() => OnPause();
        internal void PerformStop() => OnStop();
        internal void PerformDestroy() => OnDestroy();
    }

    /// <summary>
    /// The system side of activities: the task's back stack and the lifecycle calls, all on the
    /// main looper.
    /// </summary>
    public static class ActivityStack
    {
        static readonly List<Activity> _activities = new List<Activity>();
        static Handler MainHandler => new Handler(Looper.MainLooper);

        /// <summary>The task, bottom first.</summary>
        public static IReadOnlyList<Activity> Activities => _activities;
        public static Activity Top => _activities.LastOrDefault();
        public static bool Is_foreground { get; private set; }
        /// <summary>Set when the last activity has finished.</summary>
        public static bool Is_closed { get; private set; }

        /// <summary>Starts the activity that the assembly's manifest marks MainLauncher.</summary>
        public static void Launch(Assembly app)
        {
            var launcher = app.GetTypes().First(type => type.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            Start(new Intent(Application.Context, launcher));
        }

        public static void Start(Intent intent) => MainHandler.Post(() =>
        {
            var previous = Top;
            var activity = (Activity)Activator.CreateInstance(intent.Component);
            activity.Intent = intent;
            if (previous != null && Is_foreground)
            {
                previous.PerformPause();
            }
            _activities.Add(activity);
            activity.PerformCreate();
            activity.PerformStart();
            activity.PerformResume();
            Is_foreground = true;
            if (previous != null)
            {
                previous.PerformStop();
                if (previous.GetType().GetCustomAttribute<ActivityAttribute>()?.NoHistory == true)
                {
                    previous.Finish();
                }
            }
        });

        internal static void Finish(Activity activity) => MainHandler.Post(() =>
        {
            bool was_top = activity == Top;
            if (was_top && Is_foreground)
            {
                activity.PerformPause();
            }
            _activities.Remove(activity);
            if (was_top && Is_foreground && Top != null)
            {
                Top.PerformRestart();
                Top.PerformStart();
                Top.PerformResume();
            }
            if (was_top)
            {
                activity.PerformStop();
            }
            activity.PerformDestroy();
            Is_closed = _activities.Count == 0;
        });

        /// <summary>The user leaves the app (home button).</summary>
        public static void MoveToBackground() => MainHandler.Post(() =>
        {
            if (Top == null || !Is_foreground)
            {
                return;
            }
            Is_foreground = false;
            Top.PerformPause();
            Top.PerformStop();
        });

        /// <summary>The user comes back to the app.</summary>
        public static void MoveToForeground() => MainHandler.Post(() =>
        {
            if (Top == null || Is_foreground)
            {
                return;
            }
            Is_foreground = true;
            Top.PerformRestart();
            Top.PerformStart();
            Top.PerformResume();
        });

        public static void BackPressed() => MainHandler.Post(() => Top?.OnBackPressed());

        /// <summary>How the user answers when asked for a permission; Granted unless set.</summary>
        public static readonly Dictionary<string, Android.Content.PM.Permission> Permission_answers = new Dictionary<string, Android.Content.PM.Permission>();

        internal static void RequestPermissions(Activity activity, string[] permissions, int request_code) => MainHandler.Post(() =>
            activity.OnRequestPermissionsResult(request_code, permissions, permissions
                .Select(permission => Permission_answers.GetValueOrDefault(permission, Android.Content.PM.Permission.Granted)).ToArray()));

        internal static void SendBroadcast(Intent intent) => MainHandler.Post(() =>
            ((BroadcastReceiver)Activator.CreateInstance(intent.Component)).OnReceive(Application.Context, intent));
    }

    [Flags]
    public enum PendingIntentFlags { OneShot = 0x40000000, NoCreate = 0x20000000, CancelCurrent = 0x10000000, UpdateCurrent = 0x08000000, Immutable = 0x04000000 }

    public class PendingIntent
    {
        static readonly List<PendingIntent> _live = new List<PendingIntent>();

        readonly bool _is_activity;

        PendingIntent(bool is_activity, int request_code, Intent intent)
        {
            _is_activity = is_activity;
            Request_code = request_code;
            Intent = intent;
        }

        public int Request_code { get; }
        public Intent Intent { get; }
        public bool Is_cancelled { get; private set; }

        public static PendingIntent GetActivity(Context context, int request_code, Intent intent, PendingIntentFlags flags) => Get(true, request_code, intent, flags);
        public static PendingIntent GetBroadcast(Context context, int request_code, Intent intent, PendingIntentFlags flags) => Get(false, request_code, intent, flags);

        /// <summary>
        /// Matches only on kind, request code and component class. Android matches on the intent's
        /// action, data, type, categories and component as well. NoCreate, OneShot and Immutable
        /// are ignored: with NoCreate and no match, this still creates one, where Android returns
        /// null.
        /// </summary>
        static PendingIntent Get(bool is_activity, int request_code, Intent intent, PendingIntentFlags flags)
        {
            var existing = _live.FirstOrDefault(pending => pending.Matches(is_activity, request_code, intent.Component));
            if (existing != null && flags.HasFlag(PendingIntentFlags.CancelCurrent))
            {
                existing.Cancel();
                existing = null;
            }
            if (existing != null)
            {
                if (flags.HasFlag(PendingIntentFlags.UpdateCurrent))
                {
                    existing.Intent.CopyExtrasFrom(intent);
                }
                return existing;
            }
            var created = new PendingIntent(is_activity, request_code, intent);
            _live.Add(created);
            return created;
        }

        internal bool Matches(PendingIntent other) => other != null && Matches(other._is_activity, other.Request_code, other.Intent.Component);

        bool Matches(bool is_activity, int request_code, Type component)
            => _is_activity == is_activity && Request_code == request_code && Intent.Component == component;

        public void Cancel()
        {
            Is_cancelled = true;
            _live.Remove(this);
        }

        public void Send()
        {
            if (Is_cancelled)
            {
                // Android throws PendingIntent.CanceledException here, not
                // InvalidOperationException.
                throw new InvalidOperationException("PendingIntent was cancelled");
            }
            if (_is_activity)
            {
                ActivityStack.Start(Intent);
            }
            else
            {
                ActivityStack.SendBroadcast(Intent);
            }
        }
    }

    public enum AlarmType { ElapsedRealtime = 3, ElapsedRealtimeWakeup = 2, Rtc = 1, RtcWakeup = 0 }

    /// <summary>Keeps alarms; each fires its broadcast when its time comes.</summary>
    public class AlarmManager
    {
        public static AlarmManager Instance { get; } = new AlarmManager();

        readonly List<(long trigger_at_millis, PendingIntent operation, Action fire)> _alarms = new List<(long, PendingIntent, Action)>();

        /// <summary>Pending alarms as (time in Unix ms, operation).</summary>
        public IReadOnlyList<(long trigger_at_millis, PendingIntent operation)> Alarms
        {
            get { lock (_alarms) return _alarms.Select(alarm => (alarm.trigger_at_millis, alarm.operation)).ToList(); }
        }

        /// <summary>
        /// The alarm type is ignored, and the trigger time is always read as Unix milliseconds. On
        /// Android, the ElapsedRealtime types count from device boot instead. The alarm runs as a
        /// delayed message on the main looper, so it never fires if the looper is not running.
        /// </summary>
        public void Set(AlarmType type, long trigger_at_millis, PendingIntent operation)
        {
            Cancel(operation);
            Action fire = null;
            fire = () =>
            {
                lock (_alarms)
                {
                    if (_alarms.RemoveAll(alarm => alarm.fire == fire) == 0)
                    {
                        return;
                    }
                }
                operation.Send();
            };
            lock (_alarms)
            {
                _alarms.Add((trigger_at_millis, operation, fire));
            }
            long delay = Math.Max(0, trigger_at_millis - Java.Lang.JavaSystem.CurrentTimeMillis());
            new Handler(Looper.MainLooper).PostDelayed(fire, delay);
        }

        public void Cancel(PendingIntent operation)
        {
            lock (_alarms)
            {
                _alarms.RemoveAll(alarm => alarm.operation.Matches(operation));
            }
        }
    }

    public enum NotificationImportance { None = 0, Min = 1, Low = 2, Default = 3, High = 4, Max = 5 }

    [Flags]
    public enum NotificationDefaults { Sound = 1, Vibrate = 2, Lights = 4, All = -1 }

    public class NotificationChannel
    {
        public NotificationChannel(string id, Java.Lang.ICharSequence name, NotificationImportance importance)
        {
            Id = id;
            Name = name?.ToString();
            Importance = importance;
        }
        public string Id { get; }
        public string Name { get; }
        public NotificationImportance Importance { get; }
        public string Description { get; set; }
    }

    public class Notification
    {
        public string ChannelId { get; internal set; }
        public string Title { get; internal set; }
        public string Text { get; internal set; }
        public PendingIntent ContentIntent { get; internal set; }
        public bool AutoCancel { get; internal set; }
        public int SmallIcon { get; internal set; }
        public int Defaults { get; internal set; }
    }

    /// <summary>Keeps the posted notifications; the user can tap one.</summary>
    public class NotificationManager
    {
        public static NotificationManager Instance { get; } = new NotificationManager();

        readonly SortedDictionary<int, Notification> _posted = new SortedDictionary<int, Notification>();

        public Dictionary<string, NotificationChannel> Channels { get; } = new Dictionary<string, NotificationChannel>();

        /// <summary>Posted notifications by id.</summary>
        public IReadOnlyDictionary<int, Notification> Posted => _posted;

        public void CreateNotificationChannel(NotificationChannel channel) => Channels[channel.Id] = channel;
        /// <summary>
        /// Kept whatever its ChannelId is. From API 26 on, Android does not post a notification
        /// whose channel has not been created.
        /// </summary>
        public void Notify(int id, Notification notification) => _posted[id] = notification;
        public void Cancel(int id) => _posted.Remove(id);

        /// <summary>The user taps a notification: its content intent is sent.</summary>
        public void Tap(int id)
        {
            var notification = _posted[id];
            if (notification.AutoCancel)
            {
                Cancel(id);
            }
            notification.ContentIntent?.Send();
        }
    }
}
