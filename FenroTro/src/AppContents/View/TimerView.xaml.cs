/*
 * Forwards page appearing and disappearing to the binding context when it implements IHandleView,
 * and lets a TimerViewModel intercept the hardware back button before default navigation runs.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using FenroTro.AppContents.ViewModel;
using FenroTro.AppContents.ViewModel.Base;

namespace FenroTro.AppContents.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TimerView : ContentPage
    {
        public TimerView()
        {
            InitializeComponent();
        }

        protected async override void OnAppearing()
        {
            base.OnAppearing();
            // Pages whose binding context does not implement IHandleView skip the notification.
            if (this.BindingContext is IHandleView v)
                await v.OnViewAppearingAsync(this, true);
        }
        protected async override void OnDisappearing()
        {
            base.OnDisappearing();
            if (this.BindingContext is IHandleView v)
                await v.OnViewDisappearingAsync(this);
        }


        protected override bool OnBackButtonPressed()
        {
            if (base.BindingContext is TimerViewModel viewModel)
            {
                // Returning true marks the back press handled, so the page stays open; otherwise
                // the base handler decides.
                if (viewModel.TryCheckAndShowToastMsgUI())
                    return true;        
            }
            return base.OnBackButtonPressed();
        }
    }
}
