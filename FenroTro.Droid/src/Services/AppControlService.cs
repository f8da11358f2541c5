using FenroTro.Droid.Handler;
using FenroTro.Services;
using Xamarin.Forms;

[assembly: Dependency(typeof(FenroTro.Droid.Services.AppControlService))]

namespace FenroTro.Droid.Services
{
    /// <summary>
    /// Each call does nothing, or returns false, while MainActivity.Instance is null.
    /// </summary>
    public class AppControlService : IAppControlService
    {

        #region Function

        /// <summary>
        /// Close Application
        ///
        /// </summary>
        public void CloseApplication()
        {
            // FinishAffinity finishes this activity and the ones below it in the same task.
            MainActivity.Instance?.FinishAffinity();
        }

        #endregion

        #region UI

        /// <summary>
        /// Show ToastMsg UI
        ///
        /// </summary>
        /// <param name="msg">Message </param>
        /// <returns>
        /// True : Success , False : Fail
        /// </returns>
        public bool ShowToastMsgUI(string msg)
        {
            // Also returns false while a back-press hint is still within its 2000 ms window.
            return MainActivity.Instance?.Handler_back_press_close.ShowToastMsgUI(msg) ?? false;
        }

        /// <summary>
        /// Hide ToastMsg UI
        ///
        /// </summary>
        public void HideToastMsgUI()
        {
            MainActivity.Instance?.Handler_back_press_close.HideToastMsgUI();
        }

        /// <summary>
        /// Set StatusBar Color
        ///
        /// </summary>
        /// <param name="color">Color </param>
        public void SetStatusBarColor(Color color)
        {
            MainActivity.Instance?.SetStatusBarColor(color);
        }
        #endregion
    }
}
