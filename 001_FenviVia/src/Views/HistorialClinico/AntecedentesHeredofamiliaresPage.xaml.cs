/*
 * Builds its own view model, binds the page to it, and removes the page from the navigation stack
 * once the view model reports a property change named "Close".
 */
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FenviVia.ViewModel.HistorialClinico;
using FenviVia.Resources;

namespace FenviVia.Views.HistorialClinico
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AntecedentesHeredofamiliaresPage : ContentPage
    {
        AntecedentesHeredofamiliaresViewModel _vm;

        public AntecedentesHeredofamiliaresPage()
        {
            InitializeComponent();
            _vm = new AntecedentesHeredofamiliaresViewModel();
            _vm.PropertyChanged += _vm_PropertyChanged;
            BindingContext = _vm;
        }

        private void _vm_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The exact string must match what the view model raises, or the page never closes.
            if (e.PropertyName == "Close")
            {
                Navigation.PopAsync();
            }
        }
    }
}
