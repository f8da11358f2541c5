/*
 * A popup page that hands its appear and disappear events to its binding context when that context
 * implements IHandleView, and that stays open when the background is tapped.
 */
using FenroTro.AppContents.ViewModel.Base;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenroTro.AppContents.View
{
    /// <summary>
    /// 画像表示ポップアップ.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PopupImageView : PopupPage
    {
        /// <summary>
        /// コンストラクタ.
        /// </summary>
        public PopupImageView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 初期表示時イベント.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // With no binding context, or one that does not implement IHandleView, no handler is
            // called.
            if (BindingContext is IHandleView viewModel)
            {
                // Viewの初期表示時処理を行う
                await viewModel.OnViewAppearingAsync(this, true);
            }
        }

        /// <summary>
        /// 非表示時イベント.
        /// </summary>
        protected override async void OnDisappearing()
        {
            base.OnDisappearing();
            // The same type check runs again here because the binding context may have changed
            // since appearing.
            if (BindingContext is IHandleView viewModel)
            {
                // Viewの非表示時処理を行う
                await viewModel.OnViewDisappearingAsync(this);
            }
        }

        /// <summary>
        /// クリック無効.
        /// </summary>
        /// <returns></returns>
        protected override bool OnBackgroundClicked()
        {
            // Returning false tells the popup library not to close the page on a background tap.
            return false;
        }

    }
}
