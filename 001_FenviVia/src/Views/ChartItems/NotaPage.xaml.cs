/*
 * Shows a note page without a navigation bar, bound to a view model built from the note, entry
 * item id and read-only flag. It relays the view model's saved signal as a "NotaGuardada" message
 * carrying true.
 */
using FenviVia.ViewModel.ChartItems;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenviVia.Views.ChartItems
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NotaPage : ContentPage
    {
        private NotaViewModel _vm;
        
        public NotaPage(Entities.ChartItems.NotaGet nota, long idChartEntryItem, bool readOnly)
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            
            // The handler is attached before binding, so any change raised afterwards reaches it.
            _vm = new NotaViewModel(nota, idChartEntryItem, readOnly);
            _vm.PropertyChanged += VmOnPropertyChanged;
            BindingContext = _vm;
        }
        
        private void VmOnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Any other property change is ignored.
            if (e.PropertyName == nameof(NotaViewModel.NotaGuardada))
            {
                MessagingCenter.Send(this, "NotaGuardada", true);
            }
        }

        protected override void OnDisappearing()
        {
            // False is sent on every disappearance, so after a save listeners receive true and
            // then false.
            MessagingCenter.Send(this, "NotaGuardada", false);
            base.OnDisappearing();
        }
    }
}
