/*
 * Home page that shows the signed-in user's name, account holder and organization, and opens one
 * of three sections when its grid is tapped. Each tap reads the section's page type from the view
 * model and hands it to AbrirPantalla. AbrirPantalla pushes the page only when it is not already
 * stacked and both the profile and COVID questionnaire flags in Settings are set; otherwise it
 * prompts the user. Each time the page appears, CheckInformacionRequerida asks the server what is
 * still required, updates those same flags, and prompts in order for profile, pending follow-ups
 * and questionnaire, stopping at the first prompt the user accepts.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using FenviVia.Entities;
using FenviVia.Models;
using FenviVia.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenviVia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PrincipalPage : ContentPage
    {
        /// <summary>
        /// Bound as the page's binding context; supplies each section's PageType and the IsLoading
        /// flag that keeps CheckInformacionRequerida from overlapping itself.
        /// </summary>
        PrincipalViewModel _vm;

        public event EventHandler GoHome;

        public PrincipalPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);

            _vm = new PrincipalViewModel();
            BindingContext = _vm;

            // The tapped view and parameter passed to these handlers are ignored; each grid maps
            // to a fixed view model entry.
            var _eventosTapped = new TapGestureRecognizer(EventosTapped);
            var _misEventosTapped = new TapGestureRecognizer(MisEventosTapped);
            var _seguimientosTapped = new TapGestureRecognizer(SeguimientosTapped);
            GridEventos.GestureRecognizers.Add(_eventosTapped);
            GridMisEventos.GestureRecognizers.Add(_misEventosTapped);
            GridSeguimientos.GestureRecognizers.Add(_seguimientosTapped);
        }


        protected override void OnAppearing()
        {
            LabelNombre.Text = Settings.NombreCompleto;
            // The holder's name is shown only for associated accounts, so the label is emptied
            // otherwise.
            LabelTitular.Text = Settings.IsCuentaAsociada ? FenviVia.Resources.AppResources.Titular + ": " + Settings.NombreCompletoPadre : string.Empty;
            // The organization appears only when TipoPersona is exactly "medico"; any other value,
            // including different casing, clears the label.
            LabelOrganizacion.Text = Settings.TipoPersona == "medico" ? Settings.NombreOrganizacionActual : string.Empty;
            // Not awaited, so base.OnAppearing runs and the page shows while the request is still
            // pending.
            CheckInformacionRequerida();
            base.OnAppearing();
        }

        async void MisEventosTapped(View arg1, object arg2)
        {
            Type pantalla = _vm.MisEventos.PageType;
            await AbrirPantalla(pantalla);
        }

        async void EventosTapped(View arg1, object arg2)
        {
            Type pantalla = _vm.Eventos.PageType;
            await AbrirPantalla(pantalla);
        }

        async void SeguimientosTapped(View arg1, object arg2)
        {
            Type pantalla = _vm.SeguimientosPendientes.PageType;
            await AbrirPantalla(pantalla);

        }

        async Task AbrirPantalla(Type pantalla)
        {
            // An entry whose PageType is typeof(string) makes the tap do nothing.
            if (pantalla != typeof(string))
            {
                // Blocks a second copy of a page already on the navigation or modal stack, for
                // example from a quick double tap.
                if (!Navigation.NavigationStack.Any(x => x.GetType() == pantalla) && !Navigation.ModalStack.Any(x => x.GetType() == pantalla))
                {
                    if (Settings.PerfilCompletado && Settings.CuestionarioCovidCompletado)
                    {
                        // The page type needs a public parameterless constructor for
                        // CreateInstance to build it.
                        Page page = Activator.CreateInstance(pantalla) as Page;
                        await Navigation.PushAsync(page, true);
                        return;
                    }
                    else
                    {
                        // If the user declines the profile prompt, the questionnaire prompt still
                        // follows when that flag is also unset, so one tap can show two alerts.
                        if (!Settings.PerfilCompletado)
                        {
                            bool answer = await Xamarin.Forms.Application.Current.MainPage.DisplayAlert(FenviVia.Resources.AppResources.CompletaPerfil, FenviVia.Resources.AppResources.CompletaPerfilBloqueo, FenviVia.Resources.AppResources.Si, "No");

                            if (answer)
                            {
                                // Navigation to the profile is left to whatever subscribes to
                                // "Perfil" messages sent by the App.
                                MessagingCenter.Send(App.Current as App, "Perfil");
                                return;
                            }
                        }

                        if (!Settings.CuestionarioCovidCompletado)
                        {
                            bool answer = await Xamarin.Forms.Application.Current.MainPage.DisplayAlert(FenviVia.Resources.AppResources.CuestionarioCovid, FenviVia.Resources.AppResources.RequiereCuestionarioCovid, FenviVia.Resources.AppResources.Si, "No");

                            if (answer)
                            {
                                MessagingCenter.Send(App.Current as App, "CuestionarioCovid");
                                return;
                            }
                        }
                    }
                }
            }
        }

        async Task CheckInformacionRequerida()
        {

            // When a previous check is still running, for example after the page reappears
            // quickly, this call does nothing.
            if (!_vm.IsLoading)
            {
                _vm.IsLoading = true;
                InformacionRequeridaModel model = new InformacionRequeridaModel();
                RootObject<InformacionRequeridaPaciente> resultPreguntas = await model.GetAsync();

                // Alerts, navigation and flag changes are marshalled to the UI thread because the
                // continuation after the request may not run there.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    _vm.IsLoading = false;
                    // On an error result no flag changes and no prompt appears.
                    if (!resultPreguntas.Error)
                    {
                        if (resultPreguntas.Result.RequeridoPerfil)
                        {
                            // Cleared before asking, so AbrirPantalla keeps blocking sections even
                            // if the user declines.
                            Settings.PerfilCompletado = false;
                            bool answer = await Xamarin.Forms.Application.Current.MainPage.DisplayAlert(FenviVia.Resources.AppResources.CompletaPerfil, FenviVia.Resources.AppResources.CompletaPerfilPregunta, FenviVia.Resources.AppResources.Si, "No");

                            if (answer)
                            {
                                MessagingCenter.Send(App.Current as App, "Perfil");
                                return;
                            }
                        }
                        else
                        {
                            Settings.PerfilCompletado = true;
                        }

                        // Follow-ups have no Settings flag; they only trigger this prompt, and
                        // accepting pushes the follow-up page without the checks in AbrirPantalla.
                        if (resultPreguntas.Result.RequeridoSeguimiento)
                        {
                            bool answer = await Xamarin.Forms.Application.Current.MainPage.DisplayAlert(FenviVia.Resources.AppResources.SeguimientosPendientes, FenviVia.Resources.AppResources.TienesSeguimientosPendientesDeseaProcederContestarlos, FenviVia.Resources.AppResources.Si, FenviVia.Resources.AppResources.No);

                            if (answer)
                            {
                                SeguimientosPage seguimientoPage = new SeguimientosPage();
                                await Navigation.PushAsync(seguimientoPage);
                                // Returning here skips the questionnaire check, so its flag keeps
                                // its previous value until a later appearance.
                                return;
                            }
                        }

                        if (resultPreguntas.Result.RequeridoCuestionarioCovid)
                        {
                            Settings.CuestionarioCovidCompletado = false;
                            bool answer = await Xamarin.Forms.Application.Current.MainPage.DisplayAlert(FenviVia.Resources.AppResources.CuestionarioCovid, FenviVia.Resources.AppResources.RequiereCuestionarioCovid, FenviVia.Resources.AppResources.Si, FenviVia.Resources.AppResources.No);

                            if (answer)
                            {
                                MessagingCenter.Send(App.Current as App, "CuestionarioCovid");
                                return;
                            }
                        }
                        else
                        {
                            Settings.CuestionarioCovidCompletado = true;
                        }

                    }
                });
               
            }
        }

        private async void PageOnGoHome(object sender, EventArgs eventArgs)
        {
            OnGoHome();
        }



         /// <summary>
         /// Copying the delegate to a local means a handler removed between the null check and the
         /// call cannot cause a null invocation.
         /// </summary>
         protected virtual void OnGoHome()
        {
            EventHandler handler = GoHome;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

    }
}
