using Xamarin.Forms;

/**
 * Description : タッチ時のエフェクト
*/
namespace FenroTro.TouchTracking
{
    /// <summary>
    /// タッチエフェクト拡張
    /// </summary>
    public class TouchEffect : RoutingEffect
    {
        // タッチアクションイベント
        public event TouchActionEventHandler TouchAction;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public TouchEffect() : base("XamarinDocs.TouchEffect")
        {

        }

        /// <summary>
        /// 親子関係のあるビューでタッチイベントの処理を占有して、子ビューで反応しないようにするか
        /// </summary>
        public bool Capture { set; get; }

        /// <summary>
        /// タッチアクションイベントの呼び出し
        /// </summary>
        /// <param name="element">呼び出し対象エレメント</param>
        /// <param name="args">アクション引数</param>
        public void OnTouchAction(Element element, TouchActionEventArgs args)
        {
            // A touch with no subscriber is dropped silently, because the null-conditional call
            // skips the invocation.
            TouchAction?.Invoke(element, args);
        }
    }
}
