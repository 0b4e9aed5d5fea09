/*
 * A modal page for choosing a Medico for the event whose id it is given, with its
 * BusquedaMedicosViewModel as binding context. The button closes the page only once a selection
 * with a non-empty Nombre exists, and closing publishes that selection through MessagingCenter.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FenviVia.ViewModel;
using FenviVia.Entities;
using FenviVia.Helpers;


namespace FenviVia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BusquedaMedicosPage : ContentPage
    {
        /// <summary>
        /// Owns the selection that is checked on the button and published when the page disappears.
        /// </summary>
        BusquedaMedicosViewModel _vm;

        Medico medicoSelected = null;
        public BusquedaMedicosPage(long idEvento)
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            _vm = new BusquedaMedicosViewModel(idEvento);
            BindingContext = _vm;
        }

        async void ListView_OnItemTapped(object sender, ItemTappedEventArgs e)
        {
            
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Runs on every disappearance, so subscribers to "BuscarMedico" may receive null if
            // the page left without a valid selection.
            MessagingCenter.Send(this, "BuscarMedico", _vm.MedicoSelected);
        }

        async void GradientButton_OnClicked(object sender, EventArgs e)
        {
            // A missing selection and then an empty Nombre each keep the page open after the
            // alert.
            if (_vm.MedicoSelected == null)
            {
                await Application.Current.MainPage.DisplayAlert("Error", FenviVia.Resources.AppResources.SeleccionarMedico, "Ok");
                return;
            }
            else if (String.IsNullOrEmpty(_vm.MedicoSelected.Nombre))
            {
                await Application.Current.MainPage.DisplayAlert("Error", FenviVia.Resources.AppResources.EspecificarNombreMedico, "Ok");
                return;
            }
            // Popping the modal triggers OnDisappearing, which publishes the selection just
            // checked.
            Navigation.PopModalAsync();
            
        }

    }
}
