/*
 * Holds at most one TouchEffect for a view. SetTouchEffect creates the effect and subscribes the
 * given handler only when no effect exists yet, and returns false otherwise. DelTouchEffect only
 * drops the reference, so the caller must remove the effect from the view's Effects before calling
 * it.
 */
using Xamarin.Forms;
/**
 * brief: タッチトラッキングエフェクトデータ
*/

namespace FenroTro.TouchTracking
{
    /// <summary>
    /// タッチトラッキングエフェクトデータクラス
    /// </summary>
    public class TouchTrackingEffectData
    {
        /// <summary>
        /// タッチエフェクト
        /// </summary>
        public TouchEffect Touch_effect { get; private set; }

        /// <summary>
        /// タッチエフェクトの登録 + ハンドラコールバック
        /// </summary>
        /// <param name="touch_action_event_handler">タッチアクションイベントハンドラ</param>
        /// <returns>登録した場合true、作成済みの場合false</returns>
        public bool SetTouchEffect(TouchActionEventHandler touch_action_event_handler)
        {
            // 作成済みは処理しない
            if (Touch_effect != null)
            {
                // A second call keeps the existing effect and its handler; the new handler is not
                // subscribed.
                return false;
            }

            // TouchEffectインスタンスを作成と登録
            Touch_effect = new TouchEffect();
            
            // イベント関数を登録する
            if(touch_action_event_handler != null)
            {
                Touch_effect.TouchAction += touch_action_event_handler;
            }
            return true;
        }

        /// <summary>
        /// タッチエフェクトの登録解除
        /// </summary>
        public void DelTouchEffect()
        {
            // The old handler stays subscribed to the dropped effect; a later SetTouchEffect
            // builds a fresh one.
            Touch_effect = null;
        }
    }
}
