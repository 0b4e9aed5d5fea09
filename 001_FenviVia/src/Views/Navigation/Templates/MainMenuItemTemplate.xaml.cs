/*
 * Code-behind for a Xamarin.Forms view whose XAML layout is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenviVia.Views.Navigation.Templates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainMenuItemTemplate : ContentView
    {
        public MainMenuItemTemplate()
        {
            // Builds the child elements declared in XAML; without it the view stays empty.
            InitializeComponent();
        }
    }
}
