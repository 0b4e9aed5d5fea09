/*
 * Builds an about page without a navigation bar and puts the current year into its footer text. It
 * wires three tappable elements: two push an in-app web view page onto the navigation stack, and
 * one opens a mail link through the device.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace FenviVia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AboutPage : ContentPage
    {
        public AboutPage()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            // This must run before the named elements are used, because it creates them from the
            // XAML.
            InitializeComponent();
            MainText.Text = $"{DateTime.Now.Year} © Vellaro Health";

            FenrelorLogo.GestureRecognizers.Add(new TapGestureRecognizer(async (view) =>
            {
                await Navigation.PushAsync(new WebViewPage("http://www.zionrobotics.example"));
            }));

            PageLink.GestureRecognizers.Add(new TapGestureRecognizer(async (view) =>
            {
                await Navigation.PushAsync(new WebViewPage("https://axithealth.example/"));
            }));

            Soporte.GestureRecognizers.Add(new TapGestureRecognizer(async (view) =>
            {
                Device.OpenUri(new Uri("mailto:info@axithealth.example"));
            }));


        }

        /// <summary>
        /// Opens the site outside the app through the device, not in the in-app web view.
        /// </summary>
        void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            Device.OpenUri(new Uri("https://axithealth.example/"));
        }
    }
}
