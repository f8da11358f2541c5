/*
 * Splits a platform culture identifier into a language code and a locale code after turning
 * underscores into dashes.
 */
using System;

namespace FenroTro.Localization
{
    /// <summary>
    /// プラットフォームカルチャクラス
    /// </summary>
    public class PlatformCulture
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="platformCultureString">プラットフォームカルチャ文字列</param>
        public PlatformCulture(string platformCultureString)
        {
            if (string.IsNullOrEmpty(platformCultureString))
            {
                // Null or empty input throws ArgumentException instead of producing empty codes.
                throw new ArgumentException("Expected culture identifier", "platformCultureString");
            }
            Platform_string = platformCultureString.Replace("_", "-");
            // The test is greater than zero, so a leading dash counts as no separator: "-US" gives
            // Language_code "-US" and an empty locale.
            if (Platform_string.IndexOf("-", StringComparison.Ordinal) > 0)
            {
                // Only the first two parts are kept: "zh-Hans-CN" gives "zh" and "Hans", and "en-"
                // gives "en" with an empty locale.
                var dashIndex = Platform_string.Split(new char[] { '-' });
                Language_code = dashIndex[0];
                Locale_code = dashIndex[1];
            }
            else
            {
                // With no dash, "ja" gives Language_code "ja" and an empty Locale_code.
                Language_code = Platform_string;
                Locale_code = "";
            }
        }

        /// <summary>
        /// プラットフォーム文字列
        /// </summary>
        public string Platform_string { get; private set; }

        /// <summary>
        /// 言語コード
        /// </summary>
        public string Language_code { get; private set; }

        /// <summary>
        /// ロケールコード
        /// </summary>
        public string Locale_code { get; private set; }

        /// <summary>
        /// ToString()
        /// </summary>
        public override string ToString()
        {
            // Returns the normalized form, for example "en-US" for the input "en_US".
            return Platform_string;
        }
    }
}
