/*
 * Shows the organizations exposed by OrganizacionesViewModel and, after the user confirms a tapped
 * one, opens PermisosOrganizacionPage for it. When that page raises OnClose with Aceptado set, the
 * page asks the view model to link the organization. The view model can also close this page by
 * raising a "Close" property change.
 */
using FenviVia.Entities;
using FenviVia.ViewModel;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenviVia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OrganizacionesPage : ContentPage
    {
        OrganizacionesViewModel _vm;


        public OrganizacionesPage()
        {
            InitializeComponent();

            _vm = new OrganizacionesViewModel();
            _vm.PropertyChanged += _vm_PropertyChanged;
            BindingContext = _vm;
        }

        private void _vm_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // A "Close" property change is used as a signal to leave the page, not as a value to
            // read.
            if (e.PropertyName == "Close")
            {
                Navigation.PopAsync();
            }
        }


        private async void ListView_OnItemTapped(object sender, Xamarin.Forms.ItemTappedEventArgs e)
        {

            // Items that are not Organizacion become null and the tap is ignored.
            Organizacion org = e.Item as Organizacion;

            if (org != null)
            {
                bool answer = await DisplayAlert(FenviVia.Resources.AppResources.Pregunta, FenviVia.Resources.AppResources.OrganizacionConfirmacion, FenviVia.Resources.AppResources.Si, FenviVia.Resources.AppResources.No);
                if (!answer)
                    return;
                var pageOrg = new PermisosOrganizacionPage(org.IdOrganizacion, org.Nombre);
                // The handler is attached before pushing so the result of the child page is caught
                // when it closes.
                pageOrg.OnClose += Page_OnClose;
                await Navigation.PushAsync(pageOrg);
            }
        }

        private void Page_OnClose(object sender, EventArgs e)
        {
            var page = sender as PermisosOrganizacionPage;
            // The organization is linked only when the user accepted on the child page.
            if (page.Aceptado)
            {
                _vm.RelacionarOrganizacion(page.IdOrganizacion);
            }
        }

    }
}
