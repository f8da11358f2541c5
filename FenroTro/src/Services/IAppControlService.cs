using Xamarin.Forms;

namespace FenroTro.Services
{
    /// <summary>
    /// Korean toast text must be passed as Unicode escapes; callers go through
    /// Show_and_hide_toast_msg in BaseViewModel.
    /// </summary>
    public interface IAppControlService
    {
        /// <summary>
        /// 앱을 종료한다.
        /// </summary>
        void CloseApplication();

        /// <summary>
        /// Toast Message를 보여줍니다.
        /// 한글은 uncode 형태로 전달해야 합니다.
        /// BaseViewModel에 Show_and_hide_toast_msg를 호출해주시면 됩니다.
        /// </summary>
        bool ShowToastMsgUI(string msg);
        void HideToastMsgUI();

        /// <summary>
        /// Status Bar 색상을 설정한다.
        /// </summary>
        void SetStatusBarColor(Color color);
    }
}
