/*
 * Sets up a page for registering a new account. The constructor creates the view model, fills the
 * country-code picker with entries built from the country list, preselects a code based on the UI
 * language, and points Settings at the Vellaro API and token endpoints. When the view model raises
 * a "Close" change, the page pops itself. When the picker selection changes, the chosen dial code
 * is parsed back out of the entry text.
 */
using System;
using System.Linq;
using System.Threading;
using FenviVia.Entities;
using FenviVia.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenviVia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RegistroNuevaCuentaPage : ContentPage
    {
        private RegistroCuentaAsociadaViewModel _vm;
        public event EventHandler RegistroCompletado;

        public RegistroNuevaCuentaPage()
        {
            InitializeComponent();
            _vm = new RegistroCuentaAsociadaViewModel();
            this.BindingContext = _vm;
            CodigoPaisTel _codigoPais = new CodigoPaisTel();
            // Each entry reads "+<dialCode>     -<Nombre> : <iso2>". OnPickerSelectedIndexChanged
            // depends on this layout to recover the code.
            _vm.ItemsCodigoPaisNombre = _codigoPais.GetCodigoPais().Select(x => "+" + x.dialCode + "     -" + x.Nombre + " : " + x.iso2).ToList();
            if (Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName == "es")
            {
                _vm.User.CountryCode = "+52";
                _vm.SelectCodigo = _vm.ItemsCodigoPaisNombre.FirstOrDefault(x => x.Contains("+52"));
            }
            else
            {
                _vm.User.CountryCode = "+1";
                // "+1" matches several entries, so the entry must also contain "us". Contains is
                // case-sensitive, and FirstOrDefault gives null when nothing matches.
                _vm.SelectCodigo = _vm.ItemsCodigoPaisNombre.FirstOrDefault(x => x.Contains("+1") && x.Contains("us"));
            }
            _vm.PropertyChanged += VmlOnPropertyChanged;

            this.BindingContext = _vm;
            if (Device.RuntimePlatform == Device.iOS)
            {
                Padding = new Thickness(0, 30, 0, 0);
            }
            Settings.ApiUri = Settings.VellaroApiUri;
            Settings.TokenUri = Settings.VellaroTokenUri;
        }

        private void VmlOnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Close")
            {
                this.Navigation.PopAsync();
            }
        }

        private void OnPickerSelectedIndexChanged(object sender, EventArgs e)
        {
            var picker = sender as Picker;
            var content = picker.SelectedItem;
            var number = content.ToString().Split('+');
            // For "+52     -X : y", splitting on '+' gives the text after the plus. Splitting that
            // on '-' and trimming leaves "52", without the leading plus.
            _vm.User.CountryCode = string.Format("{0}", number[1].ToString().Split('-')[0]).Trim();
            _vm.SelectCodigo = content.ToString();
        }

        protected virtual void OnRegistroCompletado()
        {
            // The null-conditional operator makes this a no-op when nothing is subscribed.
            RegistroCompletado?.Invoke(this, EventArgs.Empty);
        }
    }
}
