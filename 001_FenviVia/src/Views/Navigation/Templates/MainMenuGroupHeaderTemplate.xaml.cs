/*
 * Code-behind that only loads its XAML layout through InitializeComponent and adds no behaviour of
 * its own.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenviVia.Views.Navigation.Templates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainMenuGroupHeaderTemplate : ContentView
    {
        public MainMenuGroupHeaderTemplate()
        {
            InitializeComponent();
        }
    }
}
