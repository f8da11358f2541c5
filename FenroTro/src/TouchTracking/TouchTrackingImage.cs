/*
 * An Image that reports touches through a TouchEffect whose handler can be swapped. The effect's
 * TouchAction is bound once to OnTouchEffectAction, which forwards to whichever handler
 * SetIDAndTouchHandler stored last, so the handler can change without touching Effects.
 * SetTouchTracking attaches or detaches the effect, and _touch_effect_data prevents the same
 * effect from being attached twice.
 */
using Xamarin.Forms;

/**
 * Description : タッチ可能なイメージクラス
*/

namespace FenroTro.TouchTracking
{
    /// <summary>
    /// タッチ可能イメージ情報
    /// </summary>
    public class TouchTrackingImage : Image
    {
        // このイメージのID
        public int Id_in_tracking { get; set; }

        // このイメージにセットするタッチイベントハンドラ
        private event TouchActionEventHandler _touch_action_event_handler = null;

        // このImageにセットするタッチエフェクトデータ
        private TouchTrackingEffectData _touch_effect_data = new TouchTrackingEffectData();

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="is_touch_tracking">タッチ対象、通常true</param>
        public TouchTrackingImage(bool is_touch_tracking = true)
        {
            // タッチトラッキング設定
            SetTouchTracking(is_touch_tracking);
        }

        /// <summary>
        /// IDとタッチイベントを設定する
        /// </summary>
        /// <param name="id">セットするID</param>
        /// <param name="touch_event_handler">タッチイベントハンドラ</param>
        public void SetIDAndTouchHandler(int id, TouchActionEventHandler touch_event_handler)
        {
            Id_in_tracking = id;
            // Assigning the private event replaces the handler rather than adding to it; passing
            // null silences the image while its effect stays attached.
            _touch_action_event_handler = touch_event_handler;
        }

        /// <summary>
        /// タッチ可能を設定する
        /// </summary>
        /// <param name="is_touch_tracking">タッチ対象、通常true</param>
        public void SetTouchTracking(bool is_touch_tracking)
        {
            if (is_touch_tracking)
            {
                // タッチエフェクトを登録する
                bool res = _touch_effect_data.SetTouchEffect(OnTouchEffectAction);
                // False means an effect already exists, so Effects does not get a second copy.
                if (res == false)
                {
                    return;
                }
                // The effect is added only after SetTouchEffect has created it and bound it to
                // OnTouchEffectAction.
                Effects.Add(_touch_effect_data.Touch_effect);

            }
            else
            {
                // タッチエフェクトの登録解除
                if (_touch_effect_data.Touch_effect == null)
                {
                    // Tracking is already off, so there is nothing to detach.
                    return;
                }
                // The effect leaves Effects before DelTouchEffect clears the reference that Remove
                // relies on.
                Effects.Remove(_touch_effect_data.Touch_effect);
                _touch_effect_data.DelTouchEffect();
            }
        }


        /// <summary>
        /// タッチエフェクトアクションイベントコールバック
        /// </summary>
        /// <param name="sender">呼び出しオブジェクト</param>
        /// <param name="args">引数</param>
        private void OnTouchEffectAction(object sender, TouchActionEventArgs args)
        {
            if (_touch_action_event_handler == null)
            {
                return;
            }
            // Sender and args are forwarded unchanged from the effect, so the handler sees exactly
            // what TouchEffect.OnTouchAction passed.
            _touch_action_event_handler(sender, args);
        }
    }
}
