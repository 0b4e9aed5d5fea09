/*
 * Binds the page to a view model built from the organization and user ids, and on a tap opens a
 * page for the tapped chart entry with the same user id.
 */
using FenviVia.Entities;
using FenviVia.Resources;
using FenviVia.ViewModel;
using FenviVia.Views.Common;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenviVia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SeguimientosOrganizacion : ContentPage
    {
        private SeguimientosOrganizacionViewModel _vm;
        private long idUser;
        public SeguimientosOrganizacion(int idOrganizacion, long idUser)
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            _vm = new SeguimientosOrganizacionViewModel(idOrganizacion, idUser);
            this.BindingContext = _vm;
            // Kept so the tap handler can hand the user id on to the next page.
            this.idUser = idUser;
        }

        private void ListView_OnItemTapped(object sender, ItemTappedEventArgs e)
        {
            var seguimiento = e.Item as ChartEntry;
            // Tapped items that are not ChartEntry are ignored.
            if (seguimiento != null)
            {
                this.Navigation.PushAsync(new SeguimientoPage(seguimiento.IdChartEnty,true,idUser));
            }
        }
    }
}
