using System.Globalization;

/// <summary>
/// 다국어 처리를 위한 인터페이스
/// </summary>

namespace FenroTro.Localization
{
    /// <summary>
    /// Reads and sets the culture used to look up localized text.
    /// </summary>
    public interface ILocalize
    {
        CultureInfo GetCurrentCultureInfo();
        void SetLocale(CultureInfo ci);
    }
}
