/*
 * Shows a dropdown chart item on a page with no navigation bar, backed by a DropdownViewModel
 * built from the constructor arguments. A change to DropdownGuardado broadcasts "DropdownGuardado"
 * with true, and each disappearance broadcasts it with false.
 */
using FenviVia.Entities.ChartItems;
using FenviVia.ViewModel.ChartItems;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenviVia.Views.ChartItems
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DropdownPage : ContentPage
    {
        private DropdownViewModel _vm;
        public DropdownPage(DropdownGet dropdown, long idChartEntryItem, bool readOnly,
            DropdownItemGet selectedItem = null)
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            // The view model takes selectedItem before readOnly, unlike this constructor's order.
            _vm = new DropdownViewModel(dropdown, idChartEntryItem, selectedItem, readOnly);
            _vm.PropertyChanged += VmOnPropertyChanged;
            this.BindingContext = _vm;
        }

        private void VmOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if(e.PropertyName == nameof(_vm.DropdownGuardado))
            {
                MessagingCenter.Send(this, "DropdownGuardado", true);
            }
        }

        protected override void OnDisappearing()
        {
            // This also runs after a save, so subscribers get true and then false.
            MessagingCenter.Send(this, "DropdownGuardado", false);
            base.OnDisappearing();
        }
    }
}
