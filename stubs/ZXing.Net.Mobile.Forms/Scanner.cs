// Stand-in for ZXing.Net.Mobile.Forms: the scanner view takes camera frames from the device
// stand-in (ShowFrame) and decodes them with ZXing.Net; the overlay holds its texts and the
// flash button.
using System;
using Xamarin.Forms;
using ZXing;

namespace ZXing.Net.Mobile.Forms
{
    public class ZXingScannerView : ContentView
    {
        public delegate void ScanResultDelegate(Result result);
        public event ScanResultDelegate OnScanResult;

        public static readonly BindableProperty IsScanningProperty = BindableProperty.Create(
            nameof(IsScanning), typeof(bool), typeof(ZXingScannerView), false);
        public static readonly BindableProperty IsAnalyzingProperty = BindableProperty.Create(
            nameof(IsAnalyzing), typeof(bool), typeof(ZXingScannerView), true);
        public static readonly BindableProperty IsTorchOnProperty = BindableProperty.Create(
            nameof(IsTorchOn), typeof(bool), typeof(ZXingScannerView), false);

        public bool IsScanning { get => (bool)GetValue(IsScanningProperty); set => SetValue(IsScanningProperty, value); }
        public bool IsAnalyzing { get => (bool)GetValue(IsAnalyzingProperty); set => SetValue(IsAnalyzingProperty, value); }
        /// <summary>
        /// IsTorchOn only stores the flag here and switches no light, whereas the library's view
        /// turns the camera torch on and off with it.
        /// </summary>
        public bool IsTorchOn { get => (bool)GetValue(IsTorchOnProperty); set => SetValue(IsTorchOnProperty, value); }

        /// <summary>A camera frame (RGB24 pixels); decoded while scanning and analysing.</summary>
        public Result ShowFrame(byte[] rgb_pixels, int width, int height)
        {
            if (!IsScanning || !IsAnalyzing)
            {
                return null;
            }
            // Each frame gets a new reader with AutoRotate and TryHarder, since this stub has no
            // Options property, unlike the library's view, which reads its scanning options.
            var reader = new BarcodeReaderGeneric { AutoRotate = true };
            reader.Options.TryHarder = true;
            var result = reader.Decode(new RGBLuminanceSource(rgb_pixels, width, height, RGBLuminanceSource.BitmapFormat.RGB24));
            if (result != null)
            {
                OnScanResult?.Invoke(result);
            }
            return result;
        }
    }

    public class ZXingDefaultOverlay : Grid
    {
        public delegate void FlashButtonClickedDelegate(Button sender, EventArgs e);
        public event FlashButtonClickedDelegate FlashButtonClicked;

        readonly Label _top = new Label();
        readonly Label _bottom = new Label();
        readonly Button _flash = new Button { Text = "Flash" };

        public ZXingDefaultOverlay()
        {
            _flash.Clicked += (s, e) => FlashButtonClicked?.Invoke(_flash, e);
            Children.Add(new StackLayout { Children = { _top, _flash, _bottom } });
        }

        public string TopText { get => _top.Text; set => _top.Text = value; }
        public string BottomText { get => _bottom.Text; set => _bottom.Text = value; }
        public bool ShowFlashButton { get => _flash.IsVisible; set => _flash.IsVisible = value; }
    }
}
