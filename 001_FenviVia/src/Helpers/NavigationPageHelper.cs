/*
 * Extension method that wraps a page in a NavigationPage with white bar text, a fixed hex bar
 * colour and a white background, and returns the wrapper.
 */
using Xamarin.Forms;

namespace FenviVia.Helpers
{
    static class NavigationPageHelper
    {
        public static NavigationPage Create(this Page page)
        {
            var navigation = new NavigationPage(page)
            {
                BarTextColor = Color.White,
                BarBackgroundColor = Color.FromHex("#00b08f"),
            };
            navigation.BackgroundColor = Color.White;

            return navigation;
        }
    }
}
