/*
 * Sets up a page whose test-type picker gets two localized options, binds a new view model, and
 * pops the page off the navigation stack once that view model raises a change named "Close".
 */
using FenviVia.ViewModel.HistorialClinico;
using Xamarin.Forms;

namespace FenviVia.Views.HistorialClinico
{
    public partial class CuestionarioCovidPage : ContentPage
    {
        CuestionarioCovidViewModel _vm;

        public CuestionarioCovidPage()
        {
            InitializeComponent();

            // The picker fields exist only after InitializeComponent loads the XAML.
            PickerTipoPrueba.Items.Add(FenviVia.Resources.AppResources.PCR);
            PickerTipoPrueba.Items.Add(FenviVia.Resources.AppResources.Anticuerpos);

            _vm = new CuestionarioCovidViewModel();
            _vm.PropertyChanged += _vm_PropertyChanged;
            BindingContext = _vm;
        }

        void _vm_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Other property changes are ignored.
            if(e.PropertyName == "Close")
            {
                Navigation.PopAsync();
            }
        }
    }
}
