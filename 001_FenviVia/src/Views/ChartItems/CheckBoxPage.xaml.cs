/*
 * Shows a checklist page bound to a CheckBoxViewModel and reports save state through
 * MessagingCenter. A "CheckboxGuardado" change on the view model sends true, and leaving the page
 * sends false under the same message. In single-choice lists, turning one switch on clears the
 * other entries.
 */
namespace FenviVia.Views.ChartItems
{
    using System.ComponentModel;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using FenviVia.Converters;
    using FenviVia.Entities.ChartItems;
    using FenviVia.Resources;
    using FenviVia.ViewModel.ChartItems;
    using GalaSoft.MvvmLight;
    using Xamarin.Forms;
    using Xamarin.Forms.PlatformConfiguration.iOSSpecific;

    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class CheckBoxPage : ContentPage
    {
        private CheckBoxViewModel _vm;

        public CheckBoxPage(CheckboxGet checkbox, long idChartEntryItem, bool readOnly)
        {
            Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
        
            _vm = new CheckBoxViewModel(checkbox, idChartEntryItem, readOnly);
            // Without this subscription, saves would never reach MessagingCenter.
            _vm.PropertyChanged += VmOnPropertyChanged;
            BindingContext = _vm;
        }

        private void VmOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "CheckboxGuardado")
            {
                MessagingCenter.Send(this, "CheckboxGuardado", true);
            }
        }

        protected override void OnDisappearing()
        {
            // Sent on every disappearance, so subscribers get false after any earlier true.
            MessagingCenter.Send(this, "CheckboxGuardado", false);
            base.OnDisappearing();
        }

        private void Switch_OnToggled(object sender, ToggledEventArgs e)
        {
            // Switching off, or any toggle in a multiple-choice list, leaves the other entries
            // untouched.
            if (e.Value && !_vm.CheckBox.Multiple)
            {
                // ClassId must hold the entry Id as an integer; otherwise nothing is cleared.
                if (sender is Switch s && int.TryParse(s.ClassId, out int id))
                {
                    foreach (var item in _vm.CheckBox.Lista.Where(x => x.Id != id))
                    {
                        item.Selected = false;
                        item.InputText = "";
                    }
                }
            }
        }
    }
}
