/*
 * Shows the user's notification list through a view model that the page creates and binds to,
 * refreshing header labels from Settings and calling Buscar each time the page appears. A new
 * Notificaciones value from the view model stops the list's refresh spinner. Tapped items are
 * broadcast through MessagingCenter, and a menu item archives by the id in its CommandParameter.
 */
using System;
using GalaSoft.MvvmLight;
using Xamarin.Forms;
using System.Threading.Tasks;
using System.ComponentModel;
using FenviVia.ViewModel;
using FenviVia.Entities;
using FenviVia.Views;

namespace FenviVia.Views
{
    public partial class NotificacionesPage : ContentPage
    {
        private NotificacionesViewModel _vm;

        public NotificacionesPage()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();

            _vm = new NotificacionesViewModel();
            _vm.PropertyChanged += VmOnPropertyChanged;

            BindingContext = _vm;
            // Only "medico" accounts get a tappable organization label that opens the organization
            // chooser page.
            if (Settings.TipoPersona == "medico")
            {
                var tapGestureRecognizer = new TapGestureRecognizer();
                tapGestureRecognizer.Tapped += (object sender, EventArgs args) =>
                {
                    Navigation.PushAsync(new OrganizacionesMedicoPage());
                };
                LabelOrganizacion.Text = Settings.NombreOrganizacionActual;
                LabelOrganizacion.GestureRecognizers.Add(tapGestureRecognizer);
            }
        }

        private void VmOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The spinner is cleared only when this property changes, so other changes leave it
            // running.
            if (e.PropertyName == "Notificaciones")
            {
                ListViewNotificaciones.IsRefreshing = false;
            }
        }

        protected override void OnAppearing()
        {
            LabelNombre.Text = Settings.NombreCompleto;
            // The titular line is shown only for associated accounts and is blank otherwise.
            LabelTitular.Text = Settings.IsCuentaAsociada ? FenviVia.Resources.AppResources.Titular +": " + Settings.NombreCompletoPadre : string.Empty;
            LabelOrganizacion.Text = Settings.TipoPersona == "medico" ? Settings.NombreOrganizacionActual : string.Empty;
            base.OnAppearing();
            _vm.Buscar();
        }

        private async void ListViewNotificaciones_OnItemTapped(object sender, ItemTappedEventArgs e)
        {
            var notificacionSeleccionada = (Notificacion)e.Item;
            if (notificacionSeleccionada != null)
            {
                MessagingCenter.Send<App, Notificacion>((App)Application.Current, "NotificacionSeleccionada",
                    notificacionSeleccionada);
            }
        }

        private void MenuItem_OnClicked(object sender, EventArgs e)
        {
            MenuItem item = sender as MenuItem;
            if (item != null)
            {
                // The cast assumes CommandParameter holds a boxed long, so any other type throws
                // InvalidCastException.
                var param = (long)item.CommandParameter;
                _vm.Archivar(param);
            }
        }

        async void ViewCell_Appearing(object sender, EventArgs e)
        {
            var cell = sender as ViewCell;
            var view = cell.View;
            view.TranslationX = -100;
            view.Opacity = .1;
            // WhenAny completes once the 250 ms slide ends, while the 500 ms fade keeps running on
            // its own.
            await Task.WhenAny(view.TranslateTo(0, 0, 250, Easing.SinIn),
                view.FadeTo(1, 500, Easing.BounceIn));
        }
    }
}
