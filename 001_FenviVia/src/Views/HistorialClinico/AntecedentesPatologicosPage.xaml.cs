/*
 * Creates its view model, binds the page to it and pops the page from the navigation stack when
 * the view model reports Close.
 */
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FenviVia.ViewModel.HistorialClinico;

namespace FenviVia.Views.HistorialClinico
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AntecedentesPatologicosPage : ContentPage
    {
        AntecedentesPatologicosViewModel _vm;

        public AntecedentesPatologicosPage()
        {
            InitializeComponent();
            _vm = new AntecedentesPatologicosViewModel();
            _vm.PropertyChanged += _vm_PropertyChanged;
            BindingContext = _vm;
        }

        /// <summary>
        /// The view model raises PropertyChanged with the name "Close" after a successful save.
        /// </summary>
        private void _vm_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only the property name is checked, not the value of Close, so any Close notice takes
            // the page off the stack.
            if (e.PropertyName == "Close")
            {
                Navigation.PopAsync();
            }
        }
    }
}
