/*
 * A Xamarin.Forms page without a navigation bar that binds to a CodigoAccesoViewModel and closes
 * itself in response to its PropertyChanged notifications. On "Close" it shows an alert and pops
 * only when Activo is true; on "CloseError" it pops directly.
 */
using System;
using FenviVia.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenviVia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CodigoAcceso : ContentPage
    {
        private CodigoAccesoViewModel _vm;

        public CodigoAcceso()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            _vm = new CodigoAccesoViewModel();
            _vm.PropertyChanged += VmOnPropertyChanged;
            BindingContext = _vm;
        }

        private async void VmOnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Close")
            {
                // When Activo is false, a Close notification leaves the page open with no alert.
                if (_vm.Activo)
                {
                    await DisplayAlert(FenviVia.Resources.AppResources.CodigoAcceso,
                        FenviVia.Resources.AppResources.CodigoAccesoError, "OK");
                    await Navigation.PopAsync();
                }
            }
            if (e.PropertyName == "CloseError")
            {
                await Navigation.PopAsync();
            }
        }
    }
}
