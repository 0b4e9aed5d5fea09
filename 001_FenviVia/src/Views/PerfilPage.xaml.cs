/*
 * Code-behind for a profile page. It creates a PerfilViewModel, fills its dial-code list, binds
 * it, and lets a tap on the avatar start a camera or gallery pick. The picker handlers parse each
 * selected "+code -name : iso" entry back into a bare code on the view model's User. The gender
 * handlers keep the two flags exclusive and set Genero. The page pops itself when the view model
 * raises PropertyChanged with the name "Close".
 */
using FenviVia.Resources;
using FenviVia.ViewModel;
using System.ComponentModel;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenviVia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PerfilPage : ContentPage
    {
        private PerfilViewModel _vm;

        public PerfilPage()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();

            _vm = new PerfilViewModel();
            // Subscribed before binding, so a "Close" notification raised at any later point pops
            // this page.
            _vm.PropertyChanged += _vm_PropertyChanged;

            Entities.CodigoPaisTel codigoPais = new Entities.CodigoPaisTel();
            // Each entry is "+", the dial code, five spaces, "-", the name, " : " and the iso2
            // value; the picker handlers below split on that layout.
            _vm.ItemsCodigoPaisNombre = codigoPais.GetCodigoPais().Select(x => "+" + x.dialCode + "     -" + x.Nombre + " : " + x.iso2).ToList();

            BindingContext = _vm;
            avatar.GestureRecognizers.Add(new TapGestureRecognizer(async (view) =>
            {
                var action = await DisplayActionSheet(
                    AppResources.SeleccionarFoto,
                    AppResources.Cancelar, null,
                    AppResources.Camara,
                    AppResources.Galeria);

                // Choosing Cancelar, or dismissing the sheet, matches neither branch, so nothing
                // happens.
                if (action == AppResources.Camara)
                {
                    _vm.TakePicture();
                }

                if (action == AppResources.Galeria)
                {
                    _vm.PickPicture();
                }
            }));
        }

        private void _vm_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Close")
            {
                Navigation.PopAsync();
            }
        }

        private void OnPickerSelectedIndexChanged(object sender, System.EventArgs e)
        {
            var picker = sender as Picker;
            var selectedIndex = picker.SelectedItem;
            string[] parts = selectedIndex.ToString().Split('+');
            // For "+52     -Name : xx", Split('+') gives "" and "52     -Name : xx"; taking the
            // text before the first '-' and trimming it leaves "52".
            _vm.User.CountryCode = string.Format("{0}", parts[1].ToString().Split('-')[0]).Trim();
            _vm.SelectCodigo = selectedIndex.ToString();
        }

        private void Femenino_OnClicked(object sender, System.EventArgs e)
        {
            // By the time this runs, the Femenino flag already holds its new state; clearing
            // Masculino keeps one gender at most, and unchecking leaves Genero empty.
            if (_vm.Masculino)
            {
                _vm.Masculino = false;
            }
            if (_vm.Femenino)
            {
                _vm.User.Genero = "F";
            }
            else
            {
                _vm.User.Genero = "";
            }
        }

        private void Masculino_OnClicked(object sender, System.EventArgs e)
        {
            if (_vm.Femenino)
            {
                _vm.Femenino = false;
            }
            if (_vm.Masculino)
            {
                _vm.User.Genero = "M";
            }
            else
            {
                _vm.User.Genero = "";
            }
        }

        private void CodigoPaisContactoEmergencia_OnSelectedIndexChanged(object sender, System.EventArgs e)
        {
            var picker = sender as Picker;
            var selectedIndex = picker.SelectedItem;
            string[] parts = selectedIndex.ToString().Split('+');
            // Same parsing as the main dial-code picker, stored in the emergency contact's field.
            _vm.User.CountryCodeContactoEmergencia = string.Format("{0}", parts[1].ToString().Split('-')[0]).Trim();
            _vm.SelectedCodigoContactoEmergencia = selectedIndex.ToString();
        }

        private void CodigoPaisMedicoCabecera_OnSelectedIndexChanged(object sender, System.EventArgs e)
        {
            var picker = sender as Picker;
            var selectedIndex = picker.SelectedItem;
            string[] parts = selectedIndex.ToString().Split('+');
            _vm.User.CountryCodeMedicoCabecera = string.Format("{0}", parts[1].ToString().Split('-')[0]).Trim();
            _vm.SelectedCodigoMedicoCabecera = selectedIndex.ToString();
        }

        private void PaisPicker_SelectedIndexChanged(System.Object sender, System.EventArgs e)
        {
            // The picker item text is used as the country name and matched by name against
            // Countries to find the id used to load its states.
            var nombrePais = PaisPicker.Items[PaisPicker.SelectedIndex];
            _vm.User.Pais = nombrePais;
            var obj = _vm.Countries.FirstOrDefault(x => x.name == nombrePais).id;
            // Cleared before new states load, so a state from the old country doesn't stay on the
            // user.
            _vm.User.Estado = "";
            _vm.GetJsonDataEstados(obj);
        }

        private void EstadoPicker_SelectedIndexChanged(System.Object sender, System.EventArgs e)
        {
            // A single space is stored when the picker has no selection, for example after its
            // items are replaced.
            var valueEstado = " ";
            if (EstadoPicker.SelectedIndex != -1)
            {
                valueEstado = EstadoPicker.Items[EstadoPicker.SelectedIndex];
            }
            _vm.User.Estado = valueEstado;
        }

    }
}
