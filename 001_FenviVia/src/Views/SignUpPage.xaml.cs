/*
 * Code-behind for a sign-up page that fills a country dial-code picker, preselects a default code
 * from the UI language and binds the page to a SignUpViewModel. Terms acceptance goes through a
 * modal TerminosCondicionesPage, opened either by tapping the terms area or by toggling the
 * switch. When that page disappears, its Aceptado value is copied back to both the switch and the
 * view model. A "Close" property change from the view model is re-raised as the RegistroCompletado
 * event.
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
    public partial class SignUpPage : ContentPage
    {
        public event EventHandler RegistroCompletado;

        private SignUpViewModel viewModel;
        private TerminosCondicionesPage _terminosCondiciones;

        public SignUpPage()
        {
            InitializeComponent();

            viewModel = new SignUpViewModel();

            var cp = new CodigoPaisTel();

            // Each entry looks like "+52     -Name : mx", and OnPickerSelectedIndexChanged relies
            // on this exact '+' and '-' layout to pull the code back out.
            viewModel.ItemsCodigoPaisNombre = cp.GetCodigoPais().Select(x => $"+{x.dialCode}     -{x.Nombre} : {x.iso2}").ToList();

            if (Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName == "es")
            {
                viewModel.User.CountryCode = "+52";
                // This is a substring match, so the first entry containing "+52" wins, and the
                // result is null if none matches.
                viewModel.SelectCodigo = viewModel.ItemsCodigoPaisNombre.FirstOrDefault(x => x.Contains("+52"));
            }
            else
            {
                viewModel.User.CountryCode = "+1";
                // Several countries share +1, so the extra "us" substring narrows the match to one
                // entry.
                viewModel.SelectCodigo =
                    viewModel.ItemsCodigoPaisNombre.FirstOrDefault(x => x.Contains("+1") && x.Contains("us"));
            }
            viewModel.PropertyChanged += ViewModelOnPropertyChanged;

            BindingContext = viewModel;

            if (Device.RuntimePlatform == Device.iOS) Padding = new Thickness(0, 30, 0, 0);

            // Points the API and token endpoints at the Vellaro values before any registration
            // call from this page.
            Settings.ApiUri = Settings.VellaroApiUri;
            Settings.TokenUri = Settings.VellaroTokenUri;

            var storeTapGestureRecognizer = new TapGestureRecognizer();

            storeTapGestureRecognizer.Tapped += (s, e) =>
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    _terminosCondiciones = new TerminosCondicionesPage(false);
                    Navigation.PushModalAsync(_terminosCondiciones);
                    _terminosCondiciones.Disappearing += Page_Disappearing;
                });

            };

            StackLayoutTerminos.GestureRecognizers.Add(storeTapGestureRecognizer);

            CheckBoxTerminos.Toggled += CheckBoxTerminos_Toggled;
        }

        private void ViewModelOnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Close")
            {
                OnRegistroCompletado();
            }
        }

        private void TapGestureRecognizer_OnTapped(object sender, EventArgs e)
        {
            MessagingCenter.Send(new HomePage(), "Login");
        }

        protected virtual void OnRegistroCompletado()
        {
            var handler = RegistroCompletado;
            // Copying to a local first means a handler removed between the null check and the call
            // can't cause a null invocation.
            if (handler != null) handler(this, EventArgs.Empty);
        }

        void CheckBoxTerminos_Toggled(object sender, ToggledEventArgs e)
        {
            _terminosCondiciones = new TerminosCondicionesPage(false);
            Navigation.PushModalAsync(_terminosCondiciones);
            _terminosCondiciones.Disappearing += Page_Disappearing;
        }

        void Page_Disappearing(object sender, EventArgs e)
        {
            // Unsubscribing first stops the IsToggled assignment below from firing Toggled, which
            // would open the terms page again in a loop.
            CheckBoxTerminos.Toggled -= CheckBoxTerminos_Toggled;
            CheckBoxTerminos.IsToggled = _terminosCondiciones.Aceptado;
            viewModel.AceptoTerminos = _terminosCondiciones.Aceptado;
            CheckBoxTerminos.Toggled += CheckBoxTerminos_Toggled;
        }

        private void OnPickerSelectedIndexChanged(object sender, EventArgs e)
        {
            var picker = sender as Picker;
            var objSelected = picker.SelectedItem;
            var ss = objSelected.ToString().Split('+');
            // For "+52     -Name : mx", splitting on '+' gives "52     -Name : mx", the part
            // before '-' is "52     ", and trimming stores "52" without the plus sign.
            viewModel.User.CountryCode = $"{ss[1].ToString().Split('-')[0]}".Trim();
            viewModel.SelectCodigo = objSelected.ToString();
        }
    }
}
