/*
 * Settings page that hands its appearing and disappearing events to its binding context when that
 * context implements IHandleView, and turns language radio button selections into calls to the
 * SettingsViewModel's command. Neither step does anything when the binding context is missing or
 * of another type.
 */
#pragma warning disable 1591

namespace FenroTro.AppContents.View {
    using System;
    
    
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class SettingsView : global::Xamarin.Forms.ContentPage {
        
        public SettingsView() {
            this.InitializeComponent();
        }
        
        /// <summary>
        /// The base call runs before the view model is notified, and the await lets the view
        /// model's async work finish before this override returns.
        /// </summary>
        protected override async void OnAppearing() {
            base.OnAppearing();
            FenroTro.AppContents.ViewModel.Base.IHandleView _localViewModel = (this.BindingContext as FenroTro.AppContents.ViewModel.Base.IHandleView);
            if ((_localViewModel != null)) {
                await _localViewModel.OnViewAppearingAsync(this, true);
            }
        }
        
        protected override async void OnDisappearing() {
            base.OnDisappearing();
            FenroTro.AppContents.ViewModel.Base.IHandleView _localViewModel = (this.BindingContext as FenroTro.AppContents.ViewModel.Base.IHandleView);
            if ((_localViewModel != null)) {
                await _localViewModel.OnViewDisappearingAsync(this);
            }
        }
        
        private void OnLanguageRadioButtonCheckedChanged(System.Object sender, Xamarin.Forms.CheckedChangedEventArgs e) {
            Xamarin.Forms.RadioButton rb = sender as Xamarin.Forms.RadioButton;
            // CheckedChanged is raised both for the button being checked and for the one being
            // unchecked, so only the newly checked button reaches the command.
            if (((rb != null) 
                        && e.Value)) {
                FenroTro.AppContents.ViewModel.SettingsViewModel _localViewModel = (this.BindingContext as FenroTro.AppContents.ViewModel.SettingsViewModel);
                if ((_localViewModel != null)) {
                    // The button's Content is passed as the command parameter.
                    _localViewModel.OnLanguageRadioButtonChecked.Execute(rb.Content);
                }
            }
        }
    }
}

#pragma warning restore 1591
