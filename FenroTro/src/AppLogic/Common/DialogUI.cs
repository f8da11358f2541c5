/*
 * Shows Xamarin.Forms alerts, action sheets and text prompts on the application's current main
 * page. Each method fills missing button labels from the localized resources, awaits the user's
 * choice, passes the result to the optional callback and then returns the same result. The
 * callback runs only after the dialog closes, so a caller can either await the Task or pass a
 * callback.
 */
using System;
using Xamarin.Forms;
using System.Threading.Tasks;
using FenroTro.AppLogic.Systems;

namespace FenroTro.AppLogic.Common
{
    public class DialogUI
    {
        /// <summary>
        /// Returns the instance held by UISys.Get, not a new object.
        /// </summary>
        public static DialogUI Get { get { return UISys.Get.Dialog_ui; } }

        //*********************************
        // Variables.
        //*********************************
        Page Main_page
        {
            // Read again on every call, so a dialog opens on whichever page is the main page at
            // that moment.
            get { return Application.Current.MainPage; }
        }

        //*********************************
        // Init / ShutDown.
        //*********************************
        public bool Init()
        {
            // Does no setup and always reports success.
            return true;
        }

        public void ShutDown()
        {
        }

        //*********************************
        // Forms 다이얼로그.
        //*********************************
        public async Task PRDisplayAlertOneButton(string title, string msg, string btn_text = null, Action call_back = null)
        {
            // A label that IsNullorEmpty flags, including the null default, becomes the localized
            // confirm text, so callers may leave btn_text out.
            if(btn_text.IsNullorEmpty())
            {
                btn_text = Localization.Res.TXT_ID_CONFIRM;
            }

            // The callback is invoked only after this await finishes, that is, after the user
            // dismisses the alert.
            await Main_page.DisplayAlert(title, msg, btn_text);
            call_back?.Invoke();
        }

        /// <summary>
        /// The first button falls back to the confirm label and the second to the cancel label.
        /// </summary>
        public async Task<bool> PRDisplayAlertTwoButton(string title, string msg, string btn1_text = null, string btn2_text = null, Action<bool> call_back = null)
        {
            if (btn1_text.IsNullorEmpty())
            {
                btn1_text = Localization.Res.TXT_ID_CONFIRM;
            }

            if (btn2_text.IsNullorEmpty())
            {
                btn2_text = Localization.Res.TXT_ID_CANCEL;
            }

            // Xamarin.Forms returns true when the first (accept) button is pressed and false for
            // the second. The callback receives the same bool that is returned.
            var result = await Main_page.DisplayAlert(title, msg, btn1_text, btn2_text);
            call_back?.Invoke(result);           
            return result;
        }

        public async Task<string> PRDisplayActionSheet(string title, string cancel, string destruction, Action<string> call_back, params string[] buttons)
        {
            if (cancel.IsNullorEmpty())
            {
                cancel = Localization.Res.TXT_ID_CANCEL;
            }

            // Returns the text of the button the user picked. A null destruction means no
            // destructive button is shown.
            var sel_text = await Main_page.DisplayActionSheet(title , cancel, destruction, buttons);
            call_back?.Invoke(sel_text);
            return sel_text;
        }

        public async Task<string> PRDisplayActionSheetOnlyButton(Action<string> call_back, params string[] buttons)
        {
            // Passes null for the title, cancel and destruction text. The cancel text is then
            // replaced with the localized cancel label, so the sheet still has a cancel choice.
            return await PRDisplayActionSheet(null, null, null, call_back, buttons);
        }

        public async Task<string> PRDisplaySimplePromptAsync(string title, string msg, Action<string> call_back = null)
        {
            // Xamarin.Forms gives null when the prompt is cancelled, and that null goes to both
            // the callback and the caller.
            var result = await Main_page.DisplayPromptAsync(title, msg);
            call_back?.Invoke(result);
            return result;
        }
    }
}
