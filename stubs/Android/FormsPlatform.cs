// Stand-in for Xamarin.Forms.Platform.Android: Forms.Init installs a headless platform (platform
// services on the main looper, system resources, Application.Properties kept in a file), and
// FormsAppCompatActivity runs the app as the real platform does: lifecycle to Start/Sleep/Resume,
// Appearing/Disappearing on tab change, push/pop and modal push/pop, back presses to the pages.
// Nothing is drawn.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;

namespace Xamarin.Forms
{
    public static class Forms
    {
        public static bool IsInitialized { get; private set; }

        public static void Init(Context activity, Bundle bundle)
        {
            if (IsInitialized)
            {
                return;
            }
            Device.PlatformServices = new AndroidPlatformServices();
            // Always Phone here; Xamarin.Forms on Android chooses Tablet or Phone from the screen
            // size.
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.Register<IDeserializer, Deserializer>();
            DependencyService.Register<ISystemResourcesProvider, ResourcesProvider>();
            IsInitialized = true;
        }
    }

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : HandlerAttribute
    {
        public ExportRendererAttribute(Type handler, Type target) : base(handler, target)
        {
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public static class ColorExtensions
    {
        public static global::Android.Graphics.Color ToAndroid(this Color color)
            => new global::Android.Graphics.Color((int)(color.R * 255), (int)(color.G * 255), (int)(color.B * 255), (int)(color.A * 255));
    }

    public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
    {
        public ElementChangedEventArgs(TElement old_element, TElement new_element)
        {
            OldElement = old_element;
            NewElement = new_element;
        }
        public TElement OldElement { get; }
        public TElement NewElement { get; }
    }

    public class ViewRenderer<TView, TNativeView> : global::Android.Views.ViewGroup
        where TView : View where TNativeView : global::Android.Views.View
    {
        protected ViewRenderer(Context context) : base(context)
        {
        }

        /// <summary>
        /// Nothing in this stub sets Element or calls OnElementChanged, so a renderer's setup in
        /// that method never runs; Xamarin.Forms calls it when the renderer receives its element.
        /// </summary>
        public TView Element { get; private set; }
        public TNativeView Control { get; private set; }

        protected virtual void OnElementChanged(ElementChangedEventArgs<TView> e)
        {
        }

        protected void SetNativeControl(TNativeView control) => Control = control;
    }

    public class FormsAppCompatActivity : Activity
    {
        enum LifecycleState { None, Create, Start, Restart, Resume, Pause, Stop }

        Application _application;
        LifecycleState _previous_state;
        LifecycleState _current_state;

        /// <summary>The pages of the loaded application, as the platform shows them.</summary>
        public HeadlessPlatform Platform { get; private set; }

        protected void LoadApplication(Application application)
        {
            _application = application;
            Application.SetCurrentApplication(application);
            Platform = new HeadlessPlatform(application);
            application.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == nameof(Application.MainPage))
                {
                    Platform.SetPage(application.MainPage);
                }
            };
            if (application.MainPage != null)
            {
                Platform.SetPage(application.MainPage);
            }
        }

        /// <summary>
        /// These lifecycle overrides don't call the Activity base methods, whereas
        /// FormsAppCompatActivity calls them before tracking the state.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState) => SetState(LifecycleState.Create);
        protected override void OnStart() => SetState(LifecycleState.Start);
        protected override void OnRestart() => SetState(LifecycleState.Restart);
        protected override void OnResume() => SetState(LifecycleState.Resume);
        protected override void OnPause() => SetState(LifecycleState.Pause);
        protected override void OnStop() => SetState(LifecycleState.Stop);

        public override void OnBackPressed()
        {
            if (Platform != null && Platform.SendBackButtonPressed())
            {
                return;
            }
            base.OnBackPressed();
        }

        void SetState(LifecycleState state)
        {
            _previous_state = _current_state;
            _current_state = state;
            if (_application == null)
            {
                return;
            }
            if (_previous_state == LifecycleState.Create && _current_state == LifecycleState.Start)
            {
                _application.SendStart();
            }
            else if (_previous_state == LifecycleState.Restart && _current_state == LifecycleState.Start)
            {
                _application.SendResume();
            }
            else if (_previous_state == LifecycleState.Pause && _current_state == LifecycleState.Stop)
            {
                _application.SendSleep();
            }
        }
    }

    /// <summary>
    /// Holds the root page and the modal stack, and tells pages when they appear and disappear.
    /// </summary>
    public class HeadlessPlatform : INavigation
    {
        readonly Application _application;
        readonly List<Page> _modals = new List<Page>();
        readonly Handler _handler = new Handler(Looper.MainLooper);
        Page _root;

        public HeadlessPlatform(Application application) => _application = application;

        /// <summary>The page on top: the last modal page, else the root page.</summary>
        public Page Top => _modals.LastOrDefault() ?? _root;

        public IReadOnlyList<Page> ModalStack => _modals;
        public IReadOnlyList<Page> NavigationStack => new List<Page>();

        public void SetPage(Page root)
        {
            Top?.SendDisappearing();
            _modals.Clear();
            _root = root;
            Watch(root);
            _application.NavigationProxy.Inner = this;
            _handler.Post(() => Top?.SendAppearing());
        }

        public bool SendBackButtonPressed()
        {
            if (Top == null)
            {
                return false;
            }
            if (Top.SendBackButtonPressed())
            {
                return true;
            }
            if (_modals.Count > 0)
            {
                _application.NavigationProxy.PopModalAsync();
                return true;
            }
            return false;
        }

        public Task PushModalAsync(Page modal) => PushModalAsync(modal, true);

        public Task PushModalAsync(Page modal, bool animated)
        {
            Top?.SendDisappearing();
            _modals.Add(modal);
            Watch(modal);
            modal.SendAppearing();
            return Task.CompletedTask;
        }

        public Task<Page> PopModalAsync() => PopModalAsync(true);

        public Task<Page> PopModalAsync(bool animated)
        {
            var modal = _modals.Last();
            modal.SendDisappearing();
            _modals.Remove(modal);
            Top?.SendAppearing();
            return Task.FromResult(modal);
        }

        public Task PushAsync(Page page) => PushAsync(page, true);
        public Task PushAsync(Page page, bool animated) => throw new InvalidOperationException("PushAsync works only on a page inside a NavigationPage.");
        public Task<Page> PopAsync() => PopAsync(true);
        public Task<Page> PopAsync(bool animated) => throw new InvalidOperationException("PopAsync works only on a page inside a NavigationPage.");
        public Task PopToRootAsync() => PopToRootAsync(true);
        public Task PopToRootAsync(bool animated) => throw new InvalidOperationException("PopToRootAsync works only on a page inside a NavigationPage.");
        public void InsertPageBefore(Page page, Page before) => throw new InvalidOperationException("InsertPageBefore works only on a page inside a NavigationPage.");
        public void RemovePage(Page page) => throw new InvalidOperationException("RemovePage works only on a page inside a NavigationPage.");

        /// <summary>True when the page is on screen: it is the top page or the shown child of one.</summary>
        bool IsShown(Page page)
        {
            for (var child = page; child != null; child = child.Parent as Page)
            {
                if (child == Top)
                {
                    return true;
                }
                if (child.Parent is IPageContainer<Page> container && container.CurrentPage != child)
                {
                    return false;
                }
            }
            return false;
        }

        void Switch(Page container, Page hidden, Page shown)
        {
            if (IsShown(container))
            {
                hidden?.SendDisappearing();
                shown?.SendAppearing();
            }
        }

        void Watch(Page page)
        {
            if (page is TabbedPage tabbed)
            {
                var current = tabbed.CurrentPage;
                tabbed.CurrentPageChanged += (sender, e) =>
                {
                    var hidden = current;
                    current = tabbed.CurrentPage;
                    Switch(tabbed, hidden, current);
                };
                foreach (var child in tabbed.Children)
                {
                    Watch(child);
                }
            }
            else if (page is NavigationPage navigation)
            {
                navigation.Pushed += (sender, e) =>
                {
                    var stack = navigation.Navigation.NavigationStack;
                    Switch(navigation, stack.Count > 1 ? stack[stack.Count - 2] : null, e.Page);
                };
                navigation.Popped += (sender, e) => Switch(navigation, e.Page, navigation.CurrentPage);
                navigation.PoppedToRoot += (sender, e) => Switch(navigation, ((PoppedToRootEventArgs)e).PoppedPages.LastOrDefault(), navigation.CurrentPage);
            }
        }
    }

    class AndroidPlatformServices : IPlatformServices
    {
        readonly Handler _handler = new Handler(Looper.MainLooper);

        public bool IsInvokeRequired => Thread.CurrentThread != Looper.MainLooper.Thread;
        /// <summary>
        /// Always Light; Xamarin.Forms reads light or dark from the device's UI mode.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;
        public string RuntimePlatform => Device.Android;

        public void BeginInvokeOnMainThread(Action action) => _handler.Post(action);
        public Ticker CreateTicker() => new StillTicker();
        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
        public string GetHash(string input) => GetMD5Hash(input);
        public string GetMD5Hash(string input) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input)));
        public Color GetNamedColor(string name) => Color.Default;
        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellation_token) => new HttpClient().GetStreamAsync(uri, cancellation_token);
        public IIsolatedStorageFile GetUserStoreForApplication() => new AppStorage();
        /// <summary>
        /// Only writes a log line, where Xamarin.Forms starts a view intent for the uri, so no
        /// browser or other app opens here.
        /// </summary>
        public void OpenUriAction(Uri uri) => Console.Error.WriteLine($"I/ActivityManager: START {uri}");
        public void QuitApplication() => ActivityStack.Top?.FinishAffinity();
        /// <summary>
        /// Always a zero size; Xamarin.Forms measures the native view against the two constraints.
        /// </summary>
        public SizeRequest GetNativeSize(VisualElement view, double width_constraint, double height_constraint) => new SizeRequest(Size.Zero);

        public double GetNamedSize(NamedSize size, Type target_element_type, bool use_old_sizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 14;
                case NamedSize.Medium: return 17;
                case NamedSize.Large: return 22;
                case NamedSize.Caption: return 12;
                case NamedSize.Title: return 24;
                case NamedSize.Subtitle: return 16;
                case NamedSize.Header: return 96;
                default: return 14;
            }
        }

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            _handler.PostDelayed(() =>
            {
                if (callback())
                {
                    StartTimer(interval, callback);
                }
            }, (long)interval.TotalMilliseconds);
        }

        /// <summary>Nothing is drawn, so animations never get a frame.</summary>
        class StillTicker : Ticker
        {
            protected override void EnableTimer()
            {
            }

            protected override void DisableTimer()
            {
            }
        }
    }

    /// <summary>The app's own storage, inside its files folder.</summary>
    class AppStorage : IIsolatedStorageFile
    {
        static string Full(string path) => Path.Combine(global::Android.App.Application.Files_dir, path);

        public Task CreateDirectoryAsync(string path) => Task.FromResult(Directory.CreateDirectory(Full(path)));
        public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));
        public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));
        public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Full(path))));
        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => OpenFileAsync(path, mode, access, FileShare.Read);
        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) => Task.FromResult<Stream>(new FileStream(Full(path), mode, access, share));
    }

    class ResourcesProvider : ISystemResourcesProvider
    {
        /// <summary>
        /// Empty, so Device.Styles keys such as TitleStyle and BodyStyle find nothing;
        /// Xamarin.Forms fills them from Android text appearances.
        /// </summary>
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }

    /// <summary>Keeps Application.Properties in the app's files folder.</summary>
    class Deserializer : IDeserializer
    {
        static string PropertyStore => Path.Combine(global::Android.App.Application.Files_dir, "PropertyStore.forms");

        static DataContractSerializer Serializer => new DataContractSerializer(typeof(Dictionary<string, object>));

        public Task<IDictionary<string, object>> DeserializePropertiesAsync()
        {
            if (!File.Exists(PropertyStore))
            {
                return Task.FromResult<IDictionary<string, object>>(null);
            }
            using (var stream = File.OpenRead(PropertyStore))
            {
                return Task.FromResult((IDictionary<string, object>)Serializer.ReadObject(stream));
            }
        }

        public Task SerializePropertiesAsync(IDictionary<string, object> properties)
        {
            Directory.CreateDirectory(global::Android.App.Application.Files_dir);
            string temp = PropertyStore + ".tmp";
            using (var stream = File.Create(temp))
            {
                Serializer.WriteObject(stream, new Dictionary<string, object>(properties));
            }
            File.Move(temp, PropertyStore, true);
            return Task.CompletedTask;
        }
    }
}
