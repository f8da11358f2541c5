/*
 * Shows a camera barcode scanner whose scanning runs only while the page is visible; a decoded
 * result turns off analysis, navigates back, and then sends the result text with the scan-result
 * command ID.
 */
using FenroTro.AppLogic.Systems;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZXing;
using FenroTro.AppLogic.Common;
using static FenroTro.AppLogic.Common.Util;

namespace FenroTro.AppContents.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BarcodeScanView : ContentPage
    {
        public BarcodeScanView()
        {
            InitializeComponent();
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            scan_view.IsScanning = true;
        }
        protected override void OnDisappearing()
        {
            scan_view.IsScanning = false;
            base.OnDisappearing();
        }
        public void OnScanResultInBarcodeScan(Result result)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                // Stops analysis before awaiting navigation so further frames are not decoded
                // while the page leaves.
                scan_view.IsAnalyzing = false;
                await UISys.Get.NavigateBackAsync();
                // A null result sends an empty string.
                TMCSendByCMD(result is null ? "" : result.Text, ClassCmdID.RESULT_SCAN_BARCODE);
            });
        }
        public void FlashButtonClickedInBarcodeScan(Button sender, EventArgs e)
        {
            scan_view.IsTorchOn = !scan_view.IsTorchOn;
        }
    }
}
