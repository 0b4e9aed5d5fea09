/*
 * Code-behind for a page that hides its navigation bar, loads its XAML, then binds to a new
 * OrganizacionesMedicoViewModel.
 */
using FenviVia.Resources;
using FenviVia.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenviVia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OrganizacionesMedicoPage : ContentPage
    {
        OrganizacionesMedicoViewModel _vm;
        public OrganizacionesMedicoPage()
        {
            // The bar is hidden only when this page is shown inside a NavigationPage.
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            _vm = new OrganizacionesMedicoViewModel();
            // XAML bindings resolve against this page-owned view model.
            BindingContext = _vm;
        }
    }
}
