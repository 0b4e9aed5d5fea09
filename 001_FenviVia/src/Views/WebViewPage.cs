using Xamarin.Forms;

namespace FenviVia.Views
{
    /// <summary>
    /// Shows a web address inside the app.
    /// </summary>
    public class WebViewPage : ContentPage
    {
        public WebViewPage(string url)
        {
            Title = url;
            Content = new WebView { Source = url };
        }
    }
}
