/*
 * Shows a page without a navigation bar whose close image, when tapped, pops the top page off the
 * modal stack.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenviVia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ErrorPage : ContentPage
    {
        private readonly EventHandler _tapped;

        public ErrorPage(Exception ex)
        {
            NavigationPage.SetHasNavigationBar(this, false);

            // ImageClose is created by InitializeComponent, so the gesture can only be attached
            // after this call.
            InitializeComponent();

            _tapped = async (sender, e) =>
            {
                await Navigation.PopModalAsync();
            };

            // The tap command relays to the stored handler, so closing only works as intended when
            // this page sits on the modal stack.
            ImageClose.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = new Command(() => _tapped(ImageClose, EventArgs.Empty))
            });
        }
    }
}
