/*
 * Code-behind for a content page whose XAML is compiled ahead of time; construction only builds
 * the markup-defined layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenviVia.Views.Navigation
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainMenuPage : ContentPage
    {
        public MainMenuPage(INavigation navigation)
        {
            // Builds the controls declared in the XAML; named elements are only usable after this
            // call.
            this.InitializeComponent();
        }

        private void SampleListView_OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
        }
    }
}
