/*
 * Code-behind for a page that builds its own view model, binds to it, and closes itself when the
 * view model reports a change to its Close property.
 */
using FenviVia.Helpers;
using FenviVia.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DLToolkit.Forms.Controls;
using GalaSoft.MvvmLight.Messaging;

namespace FenviVia.Views.HistorialClinico
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AntecedentesNoPatologicosNinosPage : ContentPage
    
    {
        ViewModel.HistorialClinico.AntecedentesNoPatologicosNinosViewModel _vm;
        public AntecedentesNoPatologicosNinosPage()
        {
            InitializeComponent();
            _vm = new ViewModel.HistorialClinico.AntecedentesNoPatologicosNinosViewModel();
            // The page handles view-model notifications only to close itself.
            _vm.PropertyChanged += _vm_PropertyChanged;
            BindingContext = _vm;
        }

        private void _vm_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
         
            // The value of Close is not read, so any change notification for it pops the page.
            if (e.PropertyName == nameof(_vm.Close))
            {
                // The pop is started without awaiting it.
                Navigation.PopAsync();
            }
        }
    }
}
