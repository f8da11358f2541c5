// Stand-in for FFImageLoading.Forms: CachedImage shows its Source, or its ErrorPlaceholder when
// the source can't be loaded. "resource://Name" names an embedded resource of a loaded assembly.
// Nothing is drawn: Shown tells what the image would show.
using System;
using System.Linq;
using System.Threading;
using Xamarin.Forms;

namespace FFImageLoading.Cache
{
    public enum CacheType { Memory, Disk, All, None }
}

namespace FFImageLoading.Forms
{
    public class CachedImage : View
    {
        public static readonly BindableProperty SourceProperty = BindableProperty.Create(
            nameof(Source), typeof(ImageSource), typeof(CachedImage), null, propertyChanged: Reload);
        public static readonly BindableProperty ErrorPlaceholderProperty = BindableProperty.Create(
            nameof(ErrorPlaceholder), typeof(ImageSource), typeof(CachedImage), null, propertyChanged: Reload);
        /// <summary>
        /// Aspect, downsampling and cache settings are only stored here; nothing reads them,
        /// whereas FFImageLoading applies them when decoding and caching.
        /// </summary>
        public static readonly BindableProperty AspectProperty = BindableProperty.Create(
            nameof(Aspect), typeof(Aspect), typeof(CachedImage), Aspect.AspectFit);
        public static readonly BindableProperty DownsampleToViewSizeProperty = BindableProperty.Create(
            nameof(DownsampleToViewSize), typeof(bool), typeof(CachedImage), false);
        public static readonly BindableProperty CacheTypeProperty = BindableProperty.Create(
            nameof(CacheType), typeof(Cache.CacheType?), typeof(CachedImage), null);
        public static readonly BindableProperty CacheDurationProperty = BindableProperty.Create(
            nameof(CacheDuration), typeof(TimeSpan?), typeof(CachedImage), null);

        public ImageSource Source { get => (ImageSource)GetValue(SourceProperty); set => SetValue(SourceProperty, value); }
        public ImageSource ErrorPlaceholder { get => (ImageSource)GetValue(ErrorPlaceholderProperty); set => SetValue(ErrorPlaceholderProperty, value); }
        public Aspect Aspect { get => (Aspect)GetValue(AspectProperty); set => SetValue(AspectProperty, value); }
        public bool DownsampleToViewSize { get => (bool)GetValue(DownsampleToViewSizeProperty); set => SetValue(DownsampleToViewSizeProperty, value); }
        public Cache.CacheType? CacheType { get => (Cache.CacheType?)GetValue(CacheTypeProperty); set => SetValue(CacheTypeProperty, value); }
        public TimeSpan? CacheDuration { get => (TimeSpan?)GetValue(CacheDurationProperty); set => SetValue(CacheDurationProperty, value); }

        /// <summary>What the image shows: the loaded source's name, else the error placeholder's, else "".</summary>
        public string Shown { get; private set; } = "";

        static void Reload(BindableObject bindable, object old_value, object new_value)
        {
            var image = (CachedImage)bindable;
            image.Shown = Load(image.Source) ?? Load(image.ErrorPlaceholder) ?? "";
        }

        static string Load(ImageSource source)
        {
            switch (source)
            {
                case UriImageSource uri when uri.Uri.Scheme == "resource":
                    return LoadResource(uri.Uri.OriginalString.Substring("resource://".Length));
                case UriImageSource uri:
                    return uri.Uri.OriginalString;
                case FileImageSource file when file.File.StartsWith("resource://"):
                    return LoadResource(file.File.Substring("resource://".Length));
                case FileImageSource file:
                    return file.File;
                case StreamImageSource stream:
                    // The stream is read at once, on the thread that set the property, whereas
                    // FFImageLoading loads images in the background.
                    using (var data = stream.Stream(CancellationToken.None).GetAwaiter().GetResult())
                        return data == null ? null : "(stream)";
                default:
                    return null;
            }
        }

        static string LoadResource(string name)
            => AppDomain.CurrentDomain.GetAssemblies().Any(a => !a.IsDynamic && a.GetManifestResourceNames().Contains(name)) ? name : null;
    }
}
