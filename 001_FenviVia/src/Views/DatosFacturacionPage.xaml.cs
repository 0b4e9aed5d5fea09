/*
 * Loads the page's compiled XAML, then creates its own DatosFacturacionViewModel and makes it the
 * binding context.
 */
using FenviVia.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenviVia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DatosFacturacionPage : ContentPage
    {
        private DatosFacturacionViewModel _vm;
        public DatosFacturacionPage()
        {
            InitializeComponent();
            // Each page instance builds a separate view model, so no view-model state is shared
            // between pages.
            _vm = new DatosFacturacionViewModel();
            this.BindingContext = _vm;
        }
    }
}
