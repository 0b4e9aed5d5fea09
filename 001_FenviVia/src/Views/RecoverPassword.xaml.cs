/*
 * Full-screen password-recovery modal page that binds to its own view model and closes itself when
 * the view model reports a property named "OK" or when cancel is clicked.
 */
using System;
using FenviVia.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenviVia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RecoverPassword : ContentPage
    {

        private RecoverPasswordViewModel _vm;
        public RecoverPassword()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            _vm = new RecoverPasswordViewModel();
            BindingContext = _vm;

            _vm.PropertyChanged += _vm_PropertyChanged;
        }

        private void _vm_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only the "OK" notification closes the page; every other property change is ignored.
            if (e.PropertyName == "OK")
            {
                Navigation.PopModalAsync();
            }
        }

        private async void CancelarButton_OnClicked(object sender, EventArgs e)
        {
            await Navigation.PopModalAsync();
        }
    }
}
