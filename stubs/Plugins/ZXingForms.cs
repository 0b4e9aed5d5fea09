// Stand-in for ZXing.Net.Mobile + ZXing.Net.Mobile.Forms (ZXing.Mobile, ZXing.Net.Mobile.Forms).
// ZXing.Result and ZXing.BarcodeFormat come from the served ZXing.Net. There is no camera: the phone's
// `scan` command calls ZXingScannerPage.Scan(text), which raises OnScanResult while IsScanning.
using System.Collections.Generic;
using Xamarin.Forms;
using ZXing.Mobile;

namespace ZXing.Mobile
{
    public class MobileBarcodeScanningOptions
    {
        public bool? AutoRotate { get; set; }
        public bool? TryHarder { get; set; }
        public List<BarcodeFormat> PossibleFormats { get; set; } = new List<BarcodeFormat>();
    }
}

namespace ZXing.Net.Mobile.Forms
{
    public delegate void ScanResultDelegate(Result result);

    public class ZXingScannerPage : ContentPage
    {
        // The options only steer a real camera decoder; the text given to Scan is taken as read.
        public ZXingScannerPage(MobileBarcodeScanningOptions options = null, View customOverlay = null)
        {
            Content = customOverlay;
        }

        public event ScanResultDelegate OnScanResult;

        // The camera is running from the moment the page exists until the app stops it.
        public bool IsScanning { get; set; } = true;

        /// <summary>The camera reads <paramref name="text"/>; false when the page is not scanning.</summary>
        public bool Scan(string text)
        {
            if (!IsScanning) return false;
            OnScanResult?.Invoke(new Result(text, null, null, BarcodeFormat.QR_CODE));
            return true;
        }
    }
}
