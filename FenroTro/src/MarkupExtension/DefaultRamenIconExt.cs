using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenroTro.MarkupExtension
{
    /// <summary>
    /// デフォルトラーメンアイコンマークアップエクステンション
    /// </summary>
    public class DefaultRamenIconExt : IMarkupExtension
    {
        /// <summary>
        /// デフォルトラーメンアイコンを提供する
        /// </summary>
        public object ProvideValue(IServiceProvider serviceProvider)
        {
            // The embedded resource name has to match the assembly's namespace plus its folder
            // path. If the resource is renamed, this string must change with it.
            return "resource://FenroTro.AppRes.image.icon.icon_ramen_default.png";
        }
    }
}
