/*
 * A XAML markup extension that turns its Res_id into an ImageSource loaded from an embedded
 * resource, returning null when the ID is blank.
 */
using FenroTro.AppLogic.Common;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

/**
 * Description : 組み込み画像のマークアップエクステンション
*/
namespace FenroTro.MarkupExtension
{
    /// <summary>
    /// 組み込み画像のマークアップエクステンションクラス
    /// </summary>
    public class EmbeddedImgExt : IMarkupExtension
    {
        /// <summary>
        /// リソースID
        /// </summary>
        public string Res_id { set; get; }

        /// <summary>
        /// リソースIDの組み込み画像を返す
        /// </summary>
        /// <param name="serviceProvider">サービスプロバイダ</param>
        /// <returns>画像ソース</returns>
        public object ProvideValue(IServiceProvider serviceProvider)
        {
            // Whitespace-only IDs count as blank and return null without logging.
            if (string.IsNullOrWhiteSpace(Res_id))
            {
                return null;
            }

            ImageSource img = ImageSource.FromResource(Res_id, (System.Reflection.Assembly)null);
            if (img == null)
            {
                // A null source is logged together with the ID and is still returned.
                LRLog.Format("Error In EmbeddedImgExt.ProvideValue(), res id: {0}", Res_id);
            }
            return img;
        }
    }
}
