/*
 * Code-behind for a Xamarin.Forms view whose layout comes from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenviVia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CerrarSesionPage : ContentView
    {
        public CerrarSesionPage ()
        {
            // Builds the XAML-defined content; it must run before that content is used.
            InitializeComponent ();
        }
    }
}
