/*
 * Implements press-back-twice-to-exit. The first back press shows a short toast and records the
 * time, and a second press within 2000 ms finishes the activity and cancels the toast.
 * ShowToastMsgUI shares the same timestamp, so a message it shows also arms the close window, and
 * it refuses to show while the window is open.
 */
using Android.App;
using Android.Widget;
using Java.Lang;
using FenroTro.Localization;


namespace FenroTro.Droid.Handler
{
    public class BackPressCloseHandler
    {
        const long _waiting_time_for_close = 2000;
        long _back_btn_pressed_time;
        Toast _toast;

        Activity activity;
        public BackPressCloseHandler(Activity context)
        {
            activity = context;
        }

        public void OnBackPressed()
        {
            long temp_time = JavaSystem.CurrentTimeMillis();
            
            // The stored time starts at zero, so the first press always lands here. Example: with
            // a stored time of 10000, a press at 12001 arms the window again, while a press at
            // 11500 falls through and closes.
            if (_back_btn_pressed_time + _waiting_time_for_close < temp_time)
            {
                _back_btn_pressed_time = temp_time;
                ShowGuide(Res.TXT_ID_M_CLOSE_APP);
                return;
            }

            if (temp_time <= _back_btn_pressed_time + _waiting_time_for_close)
            {
                activity.Finish();                
                // Cancels the guide toast so it does not stay on screen after the activity
                // finishes.
                HideGuide();
            }
        }

        void ShowGuide(string text)
        {
            _toast = Toast.MakeText(activity, text, ToastLength.Short);
            _toast.Show();
        }

        void HideGuide()
        {
            _toast?.Cancel();
        }

        public bool ShowToastMsgUI(string text)
        {
            long temp_time = JavaSystem.CurrentTimeMillis();

            if (temp_time <= _back_btn_pressed_time + _waiting_time_for_close)
            {
                return false;
            }

            _back_btn_pressed_time = temp_time;
            ShowGuide(text);
            return true;
        }

        public void HideToastMsgUI()
        {
            HideGuide();
        }

    }
}
