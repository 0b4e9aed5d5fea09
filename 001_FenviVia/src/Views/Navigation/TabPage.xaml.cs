/*
 * Bottom-tab shell that sends app messages and notifications to pages. It listens on
 * MessagingCenter for requests to open the profile, the COVID questionnaire or a notification
 * target, and when it appears it uses up a pending notification target kept in Settings. Each
 * notification route first returns to the root and the home tab, skips the push if that page type
 * is already open, optionally waits, and then pushes the page. Going home also refreshes
 * Settings.PerfilCompletado from the questions model, and a sign-out from the profile tab is
 * forwarded through CerrarSesion.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using FenviVia.Entities;
using FenviVia.Helpers;
using FenviVia.Models;
using FenviVia.Resources;
using FenviVia.Views.HistorialClinico;
using BottomBar.XamarinForms;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CuestionarioCovidPage = FenviVia.Views.HistorialClinico.CuestionarioCovidPage;

namespace FenviVia.Views.Navigation
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TabPage : BottomBarPage
    {
        public event EventHandler CerrarSesion;

        public TabPage()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            BarTextColor = Color.FromHex("#00b08f");
            FixedMode = true;

            // The profile tab can ask to sign out or go home; the home tab can also ask to go
            // home.
            TabPefil.CerrarSesion += TabPefilOnCerrarSesion;
            TabPefil.GoHome += TabPefilOnGoHome;
            TbHome.GoHome += TabPefilOnGoHome;

            // A tab page built again takes over these messages from the one before it.
            MessagingCenter.Unsubscribe<App, Notificacion>(Application.Current, "OpenFromNotificationBar");
            MessagingCenter.Unsubscribe<App, Notificacion>(Application.Current, "NotificacionSeleccionada");
            MessagingCenter.Unsubscribe<App>(Application.Current, "Perfil");
            MessagingCenter.Unsubscribe<App>(Application.Current, "CuestionarioCovid");
            MessagingCenter.Unsubscribe<App>(Application.Current, "CambioSesion");

            // A tap in the notification bar and a notification chosen inside the app follow the
            // same route.
            MessagingCenter.Subscribe<App, Notificacion>(Application.Current, "OpenFromNotificationBar", (App sender, Notificacion notificacion) => {
                OpenFromNotificacionBar(notificacion);
            });

            MessagingCenter.Subscribe<App, Notificacion>(Application.Current, "NotificacionSeleccionada", (App sender, Notificacion notificacion) => {
                OpenFromNotificacionBar(notificacion);
            });

            // Opens the profile only if no PerfilPage is already in the navigation or modal stack,
            // so repeated messages don't stack copies.
            MessagingCenter.Subscribe<App>(Application.Current, "Perfil", async (App sender) => {
                if (!Navigation.NavigationStack.Any(x => x.GetType() == typeof(PerfilPage)) &&
                    !Navigation.ModalStack.Any(x => x.GetType() == typeof(PerfilPage)))
                {
                    await Navigation.PushAsync(new PerfilPage());
                }
            });

            // Same duplicate guard as the profile message, applied to the COVID questionnaire
            // page.
            MessagingCenter.Subscribe<App>(Application.Current, "CuestionarioCovid", async (App sender) => {
                if (!Navigation.NavigationStack.Any(x => x.GetType() == typeof(CuestionarioCovidPage)) &&
                    !Navigation.ModalStack.Any(x => x.GetType() == typeof(CuestionarioCovidPage)))
                {
                    await Navigation.PushAsync(new CuestionarioCovidPage());
                }
            });

            // A session change returns to the home tab and checks the profile questions again.
            MessagingCenter.Subscribe<App>(Application.Current, "CambioSesion", async (App sender) =>
            {
                GoHome();

            });


        }

        private void TabPefilOnGoHome(object o, EventArgs eventArgs)
        {
            GoHome();
        }

        private async void GoHome()
        {
            // Regresar a pagina inicial
            await Navigation.PopToRootAsync();
            CurrentPage = TbHome;

            // After the reset, the questions model decides PerfilCompletado: it is true only when
            // its Result is true.
            var model = new PreguntasSocioModel();
            var resultPreguntas = await model.ContestoPreguntasUsuario();
            if (!resultPreguntas.Result)
            {
                Entities.Settings.PerfilCompletado = false;
            }
            else
            {
                Entities.Settings.PerfilCompletado = true;
            }
        }

        private async void OpenFromNotificacionBar(Notificacion notificacion)
        {
            // Notifications with no target page are ignored, and so are target names other than
            // the three handled below.
            if (!String.IsNullOrWhiteSpace(notificacion.PageToOpen))
            {
                // Parameters is JSON; a notification without them (null or empty, as a push may
                // come) gets empty parameters: no wait and no ids.
                var parameters = JsonConvert.DeserializeObject<NotificationParameters>(notificacion.Parameters ?? string.Empty) ?? new NotificationParameters();


                switch (notificacion.PageToOpen)
                {
                    case "encuesta":
                        // Each route pops to the root and selects the home tab first; after that
                        // the navigation stack holds only the root, so the duplicate check below
                        // mostly catches a copy of the page still open as a modal.
                        await AbrirHome();

                        if (Navigation.NavigationStack.Any(x => x.GetType() == typeof(EncuestaPage)) ||
                            Navigation.ModalStack.Any(x => x.GetType() == typeof(EncuestaPage)))
                            break;

                        // TiempoEspera is in milliseconds for Task.Delay: 1500 waits 1.5 s before
                        // the survey opens, while 0 or a negative value opens it at once.
                        if (parameters.TiempoEspera > 0)
                        {
                            await Task.Delay(parameters.TiempoEspera);
                        }

                        // The survey id comes from Parameters.
                        await Navigation.PushAsync(new EncuestaPage(parameters.IdEncuesta));
                        break;
                    case "calificacion":
                        await AbrirHome();

                        if (Navigation.NavigationStack.Any(x => x.GetType() == typeof(CalificarEventoPage)) ||
                            Navigation.ModalStack.Any(x => x.GetType() == typeof(CalificarEventoPage)))
                            break;

                        if (parameters.TiempoEspera > 0)
                        {
                            await Task.Delay(parameters.TiempoEspera);
                        }

                        // The event id also comes from Parameters.
                        await Navigation.PushAsync(new CalificarEventoPage(parameters.IdEvento));
                        break;
                    case "notificacion":
                        await AbrirHome();

                        if (Navigation.NavigationStack.Any(x => x.GetType() == typeof(NotificacionPage)) ||
                            Navigation.ModalStack.Any(x => x.GetType() == typeof(NotificacionPage)))
                            break;

                        if (parameters?.TiempoEspera > 0)
                        {
                            await Task.Delay(parameters.TiempoEspera);
                        }

                        // Unlike the other routes, the id comes from the notification itself, not
                        // from Parameters.
                        await Navigation.PushAsync(new NotificacionPage(notificacion.IdNotificacion));
                        break;
                }
            }
        }

        private async void OpenFromHistorial(HistorialPage historial)
        {
            await Navigation.PushAsync(new HistorialPage());
        }

        private void PageOnGoHome(object o, EventArgs eventArgs)
        {
            GoHome();
        }

        private void TabPefilOnCerrarSesion(object sender, EventArgs eventArgs)
        {
            OnCerrarSesion();
        }

        protected virtual void OnCerrarSesion()
        {
            CerrarSesion?.Invoke(this, EventArgs.Empty);

        }

        /// <summary>
        /// Pops every pushed page and selects the home tab, without the profile check that GoHome
        /// does.
        /// </summary>
        public async Task AbrirHome()
        {
            await Navigation.PopToRootAsync();
            CurrentPage = TbHome;
        }

        /// <summary>
        /// A cold start from a tapped notification: MainActivity stored its target before the tabs
        /// existed, and they open it once they are shown.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            OpenFromNotification();
        }

        /// <summary>
        /// Same routing as OpenFromNotificacionBar, but driven by the pending target stored in
        /// Settings, which is used once, and handling only surveys.
        /// </summary>
        private async void OpenFromNotification()
        {
            if (!String.IsNullOrWhiteSpace(Settings.NotificationPageToOpen))
            {
                // Same fallback as OpenFromNotificacionBar when Settings holds no parameters.
                var parameters = JsonConvert.DeserializeObject<NotificationParameters>(Settings.NotificationParameters ?? string.Empty) ?? new NotificationParameters();
                var pageToOpen = Settings.NotificationPageToOpen;
                // Cleared before any await, so a later OnAppearing, such as on returning from the
                // pushed survey, finds nothing pending and does not open it again.
                Settings.NotificationPageToOpen = string.Empty;

                // Only a survey target is opened here; any other stored target has already been
                // cleared and is simply dropped.
                switch (pageToOpen)
                {
                    case "encuesta":
                        await AbrirHome();

                        if (Navigation.NavigationStack.Any(x => x.GetType() == typeof(EncuestaPage)) ||
                            Navigation.ModalStack.Any(x => x.GetType() == typeof(EncuestaPage)))
                            break;

                        if (parameters.TiempoEspera > 0)
                        {
                            await Task.Delay(parameters.TiempoEspera);
                        }

                        await Navigation.PushAsync(new EncuestaPage(parameters.IdEncuesta));
                        break;
                }
            }
        }
    }
}
