/*
 * Shows one sede's details and sessions, bound to a SedeViewModel it creates from the sede id. It
 * resizes the sessions list whenever the view model raises RecargaSesiones and opens a session
 * page on tap. It forwards the attendance switch to Asistir and hands the sede's name and
 * coordinates to the platform's maps app.
 */
using System;
using System.Globalization;
using System.Linq;
using FenviVia.Entities;
using FenviVia.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenviVia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SedePage : ContentPage
    {
        private readonly SedeViewModel _vm;

        public SedePage(long idSede, string nombreEvento)
        {                       
            NavigationPage.SetHasNavigationBar(this, false);

            InitializeComponent();

                        
            Title = nombreEvento;

            _vm = new SedeViewModel(idSede);
            BindingContext = _vm;
            _vm.PropertyChanged += _vm_PropertyChanged;
        }

        private void _vm_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // With 3 sessions the list gets a HeightRequest of 360, each row counted as 120 units.
            if (e.PropertyName == nameof(_vm.RecargaSesiones))
            {
                // The list sits in the page's ScrollView, so it is sized to its sessions.
                LvSesiones.HeightRequest = _vm.Sesiones.Count * 120;
            }
        }

        private async void LvSesionesOnItemTapped(object sender, ItemTappedEventArgs itemTappedEventArgs)
        {
            var sesion = ((ListView)sender).SelectedItem as Sesiones;
            if (sesion != null)
            {
                // Skips the push when a SesionPage is already on the navigation or modal stack, so
                // repeated taps don't open a second one.
                if (!Navigation.NavigationStack.Any(x => x.GetType() == typeof(SesionPage)))
                    if (!Navigation.ModalStack.Any(x => x.GetType() == typeof(SesionPage)))
                        await Navigation.PushAsync(new SesionPage(sesion.IdSesion));
            }
        }

        private void CustomSwitchButton_OnClicked(object sender, EventArgs e)
        {
            // The returned task is discarded, so the handler returns at once and the view model
            // shows an alert itself on a failed result.
            _vm.Asistir();
        }

        private void GradientButtonSec_OnClicked(object sender, EventArgs e)
        {
            var nombre = _vm.Sede.Nombre;
            // Coordinates go in as "lat,lon" using the invariant culture's number format.
            var coordenadas = string.Format(CultureInfo.InvariantCulture, "{0},{1}", _vm.Sede.Latitud, _vm.Sede.Longitud);
            // Device.OnPlatform picks the iOS, Android and Windows URI in that order. For example,
            // Latitud 4.6 and Longitud -74.1 give "4.6,-74.1", and Android gets
            // geo:0,0?q=4.6,-74.1(name). Only the iOS form replaces spaces in the name, with '+'.
            var uri = Device.OnPlatform(
                string.Format("http://maps.apple.com/maps?q={0}&sll={1}", nombre?.Replace(' ', '+'), coordenadas),
                string.Format("geo:0,0?q={0}({1})", coordenadas, nombre),
                string.Format("bingmaps:?cp={0}&q={1}", coordenadas, nombre));
            Device.OpenUri(new Uri(uri));
        }
    }
}
