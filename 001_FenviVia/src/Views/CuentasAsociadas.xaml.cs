/*
 * Shows the user's associated accounts through a view model created from the given user id,
 * reloading them each time the page appears. Tapping a different account asks for confirmation
 * before the view model switches the session to it, and the button opens the new-account
 * registration page.
 */
using FenviVia.Entities;
using FenviVia.Resources;
using FenviVia.ViewModel;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenviVia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CuentasAsociadas : ContentPage
    {
        private readonly CuentasAsociadasViewModel _vm;
        public CuentasAsociadas(long idUser)
        {
            InitializeComponent();
            _vm = new CuentasAsociadasViewModel(idUser);
            BindingContext = _vm;
        }
        protected override void OnAppearing()
        {
            ButtonAgregarCuenta.IsVisible = !Settings.IsCuentaAsociada;
            // Runs on every appearance, so the list reloads after returning from the registration
            // page.
            _vm.Buscar();
            base.OnAppearing();
        }
        private async void ListView_OnItemTapped(object sender, ItemTappedEventArgs e)
        {
            var cuentaAsociada = ((ListView)sender).SelectedItem as CuentaAsociada;

            // Tapping the account already signed in does nothing and shows no prompt.
            if (cuentaAsociada.IdUserHijo == Settings.IdUser)
                return;

            bool answer = await DisplayAlert(AppResources.Pregunta, $"{AppResources.CambioCuenta} {cuentaAsociada.NombreCompleto}?", AppResources.Si, AppResources.No);
            if (answer)
            {
                _vm.CambioSesion(cuentaAsociada.IdUserHijo);
            }
        }
        private async void Button_OnClicked(object sender, EventArgs e)
        {
            // Both stacks are checked so repeated taps never push a second registration page.
            if (!Navigation.NavigationStack.Any(x => x.GetType() == typeof(RegistroNuevaCuentaPage)) && !Navigation.ModalStack.Any(x => x.GetType() == typeof(RegistroNuevaCuentaPage)))
                await Navigation.PushAsync(new RegistroNuevaCuentaPage());
        }
    }
}
