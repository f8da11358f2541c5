/*
 * Shows a popup page that hands its appearing and disappearing events to its bound view model,
 * when that model implements IHandleView, and keeps the popup open when its background is tapped.
 */
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenroTro.AppContents.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PopupMSGView : PopupPage
    {
        public PopupMSGView()
        {
            InitializeComponent();
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // With any other binding context, the event goes only to the base page.
            if (BindingContext is ViewModel.Base.IHandleView viewModel)
            {
                await viewModel.OnViewAppearingAsync(this, true);
            }
        }
        protected override async void OnDisappearing()
        {
            base.OnDisappearing();
            if (BindingContext is ViewModel.Base.IHandleView viewModel)
            {
                await viewModel.OnViewDisappearingAsync(this);
            }
        }

        protected override bool OnBackgroundClicked()
        {
            // Returning false tells the popup library not to close the page on a background tap.
            return false;
        }
    }
}
