/*
 * Drives the notification tab, surveys, event ratings and push handling as the seeded patient.
 * Most tests build a Telefono (in-process backend plus launched app) through Paciente, act with
 * taps, hooks and dialog answers, then check both the rendered items and the server's Store. The
 * launch-from-notification test builds its own Servidor and Phone instead, so that MainActivity
 * can be given an Intent before the app starts. SdkInt, Settings and the notification list are
 * process-wide, so tests that change them clear or restore them.
 */
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using FenviVia.Droid;
using FenviVia.Entities;
using FenviVia.Resources;
using FenviVia.Views;
using HeadlessPhone;
using Plugin.Badge;
using WindowsAzure.Messaging;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace FenviVia.Tests
{
    /// <summary>Notifications, surveys, ratings and push (J31-J35, N4-N7), as the seeded patient.</summary>
    public class NotificacionesJobsTests
    {
        // The patient's start: the home page asks about pending follow-ups first.
        static Telefono Paciente()
        {
            // NotificationManager.Instance is static and outlives each phone, so notifications
            // shown by earlier tests are cleared before logging in.
            NotificationManager.Instance.Notifications.Clear();
            var t = Telefono.Ingresado(Servidor.Paciente, Servidor.PacientePassword);
            // Dismisses the home page's pending follow-ups prompt so that each test starts with no
            // open dialog.
            t.Phone.Answer("No");
            return t;
        }

        /// <summary>
        /// Counts only items of kind "fila", the list rows, and ignores every other item kind.
        /// </summary>
        static int Filas(Phone phone) => phone.Items.Count(i => i.Kind == "fila");

        [Fact]
        public void J31_LaListaCargaPorPaginasYAlJalarVuelveALaPrimera()
        {
            using var t = Paciente();
            // Twenty notifications for user 1 are written straight into the store before the tab
            // first loads.
            for (int i = 0; i < 20; i++) t.Servidor.Store.Notificar(1, "Aviso " + i, "Texto");

            t.Phone.TabTo("Notificaciones");
            Assert.Equal(20, Filas(t.Phone));
            // The first load shows 20 rows. Leaving the tab and returning loads more, for 24 in
            // all. A pull-to-refresh then drops back to the first 20.
            t.Phone.TabTo("Perfil").TabTo("Notificaciones");
            Assert.Equal(24, Filas(t.Phone));
            t.Phone.Refresh("Aviso 0");
            Assert.Equal(20, Filas(t.Phone));
        }

        [Fact]
        public void J32_AbrirUnaNotificacionMuestraSuDetalleYElPdf()
        {
            using var t = Paciente();
            t.Phone.TabTo("Notificaciones").Row("Bienvenida a FenviVia");

            Assert.IsType<NotificacionPage>(t.Phone.Page);
            Assert.True(t.Phone.Shows("Consulta la guía del paciente"));
            t.Phone.Tap(AppResources.DescargarPDF);
            // The download is checked through the phone's log: a "[abre] " line whose URL ends
            // with the guide's path on the backend.
            Assert.Contains(t.Phone.Log, l => l.StartsWith("[abre] ") && l.EndsWith("/files/guia-paciente.pdf"));
        }

        [Fact]
        public void J33_ArchivarQuitaLaFila()
        {
            using var t = Paciente();
            t.Phone.TabTo("Notificaciones").Menu("Bienvenida a FenviVia", AppResources.Archivar);

            Assert.False(t.Phone.Shows("Bienvenida a FenviVia"));
            // Archiving is persisted as well: notification 1 is marked Archivada in the store.
            Assert.True(t.Servidor.Store.D.Notificaciones.Single(n => n.IdNotificacion == 1).Archivada);
        }

        [Fact]
        public void J34_LaEncuestaGuardaRespuestasCerradasYAbiertas()
        {
            using var t = Paciente();
            t.Phone.TabTo("Notificaciones").Row("Encuesta de satisfacción");
            t.Phone.Row(1, 2).Back();   // a picker left unanswered binds no question to the next answer
            // Each picker is opened by row, its options are toggled and then saved with
            // GuardarCambios. The "Otro" option carries the typed "Yoga".
            t.Phone.Row(1, 1).Tap("Excelente (no)").Tap("Buena (no)").Tap(AppResources.GuardarCambios);
            t.Phone.Row(1, 2).Tap("Nutrición (no)").Tap("Otro (no)").Type("¿Qué temas", "Yoga").Tap(AppResources.GuardarCambios);
            t.Phone.Type("¿Qué mejoraría", "Más sombra").Tap(AppResources.Enviar);

            Assert.Equal(AppResources.GraciasPorContestarLaEncuesta, t.Phone.Dialogs.Single().Message);
            // Filtering on IdPregunta above 500 keeps out user 1's other answers. The expected
            // tuples are three chosen options, the third with "Yoga", then the open question
            // stored with option 0 and its text.
            var r = t.Servidor.Store.D.Respuestas.Where(x => x.IdUser == 1 && x.IdPregunta > 500).Select(x => (x.IdPreguntaOpcion, x.TextoExtra));
            Assert.Equal(new[] { (5002L, (string)null), (5005L, null), (5008L, "Yoga"), (0L, "Más sombra") }, r);
            t.Phone.Answer("OK");
            Assert.IsNotType<EncuestaPage>(t.Phone.Page);
        }

        [Fact]
        public void J34_SinOpcionOSinLaObligatoriaLaEncuestaAvisa()
        {
            using var t = Paciente();
            t.Phone.TabTo("Notificaciones").Row("Encuesta de satisfacción").Tap(AppResources.Enviar);
            Assert.Equal(AppResources.PorFavorContesteTodasLasPreguntas, t.Phone.Dialogs.Single().Message);

            // With no answers at all, Enviar asks for every question. Opening a question and
            // saving with nothing picked gives SeleccionarOpcion instead.
            t.Phone.Answer("OK").Row(1, 1).Tap(AppResources.GuardarCambios);
            Assert.Equal(AppResources.SeleccionarOpcion, t.Phone.Dialogs.Single().Message);
        }

        [Fact]
        public void J35_CalificarUnEventoGuardaLaCalificacion()
        {
            using var t = Paciente();
            t.Phone.TabTo("Notificaciones").Row("Califica la Jornada de Salud Articular");
            Assert.True(t.Phone.Shows("Conferencias, talleres y valoraciones"));

            // Star controls are found by their "icono" text. The fourth one's Number is the value
            // that gets tapped.
            var estrellas = t.Phone.Items.Where(i => i.Text.Contains("icono")).ToList();
            t.Phone.Tap(estrellas[3].Number.ToString()).Type(AppResources.Observaciones, "Muy útil").Tap(AppResources.Enviar);

            Assert.IsNotType<CalificarEventoPage>(t.Phone.Page);
            // Single() also proves that exactly one rating was stored on this test's server.
            var c = t.Servidor.Store.Calificaciones.Single();
            Assert.Equal((1L, (short)8, "Muy útil"), (c.IdEvento, c.CalificacionGeneral, c.Observaciones));
        }

        [Fact]
        public void Push_SeMuestraSeAgregaALaListaYAlTocarlaAbreSuPagina()
        {
            using var t = Paciente();
            t.Phone.TabTo("Notificaciones");
            // The push payload is semicolon-separated key=value pairs. notificacion and pageToOpen
            // tell the app what a tap opens.
            t.Phone.Hook("push", "message=Consulta la guía;title=Bienvenida;notificacion=1;pageToOpen=notificacion");

            // The shown notification reads "title: message". The new item goes to the top of the
            // list as "title · message".
            Assert.True(t.Phone.Shows("[notificación 1] Bienvenida: Consulta la guía"));
            Assert.StartsWith("Bienvenida · Consulta la guía", t.Phone.Items.First(i => i.Kind == "fila").Text);
            // The "notification" hook with id 1 plays a tap on that shown notification.
            t.Phone.Hook("notification", "1");
            Assert.IsType<NotificacionPage>(t.Phone.Page);
            Assert.True(t.Phone.Shows("Bienvenida a FenviVia"));
        }

        [Fact]
        public async Task Push_UnArranqueDesdeLaNotificacionAbreSuPagina()
        {
            using var servidor = new Servidor();
            // Logs in before the phone exists, as Telefono.Ingresado does, so that MainActivity
            // starts with a stored session.
            await new FenviVia.Models.LoginModel().AutenticarUsuarioAsync(Servidor.Paciente, Servidor.PacientePassword, false);
            Settings.Registrado = Settings.Confirmado = true;
            // The extras are what a tapped notification delivers: a page name and a JSON parameter
            // object for the survey.
            var intent = new Intent().PutExtra("pageToOpen", "encuesta").PutExtra("parameters", "{\"IdEncuesta\":1,\"TiempoEspera\":0}");
            using var phone = new Phone { Output = TextWriter.Null };
            phone.Start(() =>
            {
                // Routes Forms platform initialisation to phone.SetUp. It is set before
                // PerformCreate, so it is in place when the activity is created.
                Xamarin.Forms.Forms.PlatformInit = phone.SetUp;
                new MainActivity { Intent = intent }.PerformCreate(null);
                return FormsAppCompatActivity.LoadedApplication;
            });

            Assert.IsType<EncuestaPage>(phone.Page);
            // The stored page-to-open is emptied once used, so a later normal start does not
            // reopen the survey.
            Assert.Equal(string.Empty, Settings.NotificationPageToOpen);
        }

        [Fact]
        public void Push_ElTokenSeGuardaYSeRegistraConElDeviceId()
        {
            using var t = Paciente();
            var token = Firebase.Iid.FirebaseInstanceId.Instance.Token;

            // The token Firebase reports after login must be saved in Settings and also registered
            // with the hub, tagged only with the device id.
            Assert.Equal(token, Settings.RegistrationId);
            Assert.Contains(NotificationHub.Registrations, r => r.PNSHandle == token && r.Tags.SequenceEqual(new[] { Settings.DeviceId }));
        }

        [Fact]
        public void Push_BajoApi26ElBadgeCuentaYLaListaLoLimpia()
        {
            using var t = Paciente();
            // SdkInt is global. The value 25 takes the path below API 26, where pushes are counted
            // on the badge.
            Build.VERSION.SdkInt = (BuildVersionCodes)25;
            try
            {
                t.Phone.Hook("push", "message=Hola;title=Aviso").Hook("push", "message=Hola;title=Otro aviso");
                Assert.Equal((2, 2), (Settings.Notificaciones, CrossBadge.Current.Count));

                t.Phone.TabTo("Notificaciones");
                // Opening the notification tab resets both the stored counter and the badge to
                // zero.
                Assert.Equal((0, 0), (Settings.Notificaciones, CrossBadge.Current.Count));
            }
            finally
            {
                // Restored in finally so that a failed assertion does not leave later tests on API
                // 25.
                Build.VERSION.SdkInt = BuildVersionCodes.Q;
            }
        }
    }
}
