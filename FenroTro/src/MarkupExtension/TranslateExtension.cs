/*
 * A XAML markup extension that resolves its Text key to a display string. The constructor picks a
 * CultureInfo only on iOS and Android, preferring the platform ILocalize service and falling back
 * to Util.GetCurCultureInfo. ProvideValue first asks ClientDB.GetText, then looks the key up in
 * the FenroTro.Localization.Res resources for that culture, and finally falls back to the key
 * itself.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using FenroTro.AppLogic.Data;
using FenroTro.Localization;

/**
 * Description : 翻訳処理のマークアップエクステンション
*/


/// <summary>
/// リソス文字列を返すエクステンションを実装
/// </summary>
namespace FenroTro.MarkupExtension
{
    /// <summary>
    /// 翻訳処理のマークアップエクステンションクラス
    /// </summary>
    [ContentProperty("Text")]
    public class TranslateExtension : IMarkupExtension
    {
        /// <summary>
        /// リソースマネージャ
        /// </summary>
        private static readonly Lazy<ResourceManager> _res_mgr = new Lazy<ResourceManager>(() => new ResourceManager(_resource_id, typeof(TranslateExtension).GetTypeInfo().Assembly));

        /// <summary>
        /// リソースID
        /// </summary>
        private const string _resource_id = "FenroTro.Localization.Res";

        /// <summary>
        /// 翻訳対象のテキスト
        /// </summary>
        public string Text { set; get; }

        /// <summary>
        /// カルチャ情報
        /// </summary>
        private readonly CultureInfo ci;

        /// <summary>
        /// 翻訳マークアップ拡張クラスのコンストラクタ(カルチャ情報をセットする)
        /// </summary>
        public TranslateExtension()
        {
            // On other platforms ci stays null, so ResourceManager.GetString uses the thread's
            // current UI culture.
            if (Device.RuntimePlatform == Device.iOS || Device.RuntimePlatform == Device.Android)
            {
                // 端末の言語情報を取得する
                ILocalize localize = DependencyService.Get<ILocalize>(DependencyFetchTarget.GlobalInstance);
                if (localize != null)
                {
                    // The service comes from DependencyService as its global instance; when no
                    // implementation is registered, the shared Util helper supplies the culture.
                    ci = localize.GetCurrentCultureInfo();
                }
                else
                {
                    ci = AppLogic.Common.Util.GetCurCultureInfo();
                }
            }
                
        }

        /// <summary>
        /// 翻訳対象の文字列を変更後の文字列を返す
        /// </summary>
        /// <param name="serviceProvider">サービスプロバイダ</param>
        /// <returns>変更後の文字列</returns>
        public object ProvideValue(IServiceProvider serviceProvider)
        {
            // A missing key yields an empty string, not null, so bindings always receive text.
            if (Text == null)
            {
                return string.Empty;
            }

            // DBから文字列取得
            string str = ClientDB.GetText(Text, true);
            // A database result that is empty or equal to the key counts as a miss; for example,
            // TXT_ID_SEARCH coming back unchanged falls through to the resource lookup.
            if (str != "" && str != Text)
            {
                return str;
            }

            // RESから文字列取得
            str = _res_mgr.Value.GetString(Text, ci);
            // A key missing from the resources is shown as-is, so untranslated text is visible
            // rather than blank.
            if (str == null)
            {
                str = Text;
            }
            return str;
        }
    }
}
