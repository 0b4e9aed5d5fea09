/*
 * Shows the gynecological-obstetric history screen, binds it to a new view model and removes the
 * page from the navigation stack once that view model reports a property change named "Close".
 */
using FenviVia.ViewModel.HistorialClinico;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenviVia.Views.HistorialClinico
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AntecedentesGinecoobstetricosPage : ContentPage
    {
        AntecedentesGinecoobstetricosViewModel _vm;
        public AntecedentesGinecoobstetricosPage()
        {
            InitializeComponent();
            _vm = new AntecedentesGinecoobstetricosViewModel();
            _vm.PropertyChanged += _vm_PropertyChanged;
            BindingContext = _vm;
	}

        void _vm_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only the exact name "Close" matches; any other change notification leaves the page
            // open.
            if (e.PropertyName == "Close")
            {
                Navigation.PopAsync();
            }
        }
}
}
