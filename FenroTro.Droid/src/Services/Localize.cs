/*
 * Registered with the Forms DependencyService as the ILocalize service, so shared code can read
 * the device culture and apply one without Android calls. Each fallback step catches only
 * CultureNotFoundException, so any other exception reaches the caller.
 */
using System.Globalization;
using System.Threading;
using FenroTro.Localization;
using Xamarin.Forms;

[assembly: Dependency(typeof(FenroTro.Droid.Services.Localize))]
namespace FenroTro.Droid.Services
{
    /// <summary>
    /// The device locale as a .NET culture; an unknown locale falls back to its language alone,
    /// then to English.
    /// </summary>
    public class Localize : ILocalize
    {
        public CultureInfo GetCurrentCultureInfo()
        {
            var platform_culture = new PlatformCulture(Java.Util.Locale.Default.ToString());
            try
            {
                return new CultureInfo(platform_culture.Platform_string);
            }
            catch (CultureNotFoundException)
            {
                try
                {
                    return new CultureInfo(platform_culture.Language_code);
                }
                catch (CultureNotFoundException)
                {
                    return new CultureInfo("en");
                }
            }
        }

        public void SetLocale(CultureInfo ci)
        {
            // Both must be set: CurrentCulture formats numbers and dates, and CurrentUICulture
            // picks resource strings. Only the calling thread changes; other threads keep their
            // cultures.
            Thread.CurrentThread.CurrentCulture = ci;
            Thread.CurrentThread.CurrentUICulture = ci;
        }
    }
}
