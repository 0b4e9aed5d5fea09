/*
 * Drives the patient home and the session pages through the phone, and reads and edits the store
 * of the running Servidor directly, both to set up cases and to check what the app wrote. Ana logs
 * in the default patient and dismisses one start-up prompt. Sede walks from the upcoming events
 * tile to a venue. CodigoDeAna plants a fresh access code for user 1. The tests then tap through
 * pages and assert on dialogs, on screen text, on the phone log of opened URIs and on the store's
 * collections.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using FenviVia.Backend;
using FenviVia.Views;
using Xunit;

namespace FenviVia.Tests
{
    /// <summary>The patient home (J12-J16) and the session pages reached from it and from the profile menu (U3-U7).</summary>
    public class InicioJobsTests
    {
        const string Expositor = "expositor@fenvivia.example", ExpositorPassword = "Expositor123";

        // Ana logged in, past the home's pending follow-up prompt
        static Telefono Ana()
        {
            var t = Telefono.Ingresado(Servidor.Paciente, Servidor.PacientePassword);
            // Only one Answer is given here, so this helper relies on the patient getting exactly
            // one prompt at start-up; a second prompt would stay open.
            t.Phone.Answer("No");
            return t;
        }

        /// <summary>
        /// Reads the newest dialog, so older dialogs that are still open do not affect the check.
        /// </summary>
        static string Aviso(Telefono t) => t.Phone.Dialogs.Last().Message;

        /// <summary>
        /// Opens the events tile, then the event, then the venue row whose caption is its street
        /// address, and lands on that venue's page.
        /// </summary>
        static void Sede(Telefono t) => t.Phone.Tap("Próximos eventos").Row("Jornada de Salud Articular").Row("Calle Hospital 278");

        /// <summary>
        /// Creates a random code of 32 hex digits and stores it for user id 1 with a time two
        /// minutes from now. Scanning or typing this code then identifies that user without going
        /// through the code page.
        /// </summary>
        static string CodigoDeAna(Telefono t)
        {
            var codigo = Guid.NewGuid().ToString("N");
            t.Servidor.Store.Codigos[codigo] = (1, DateTime.Now.AddMinutes(2));
            return codigo;
        }

        [Fact]
        public void InformacionRequeridaGuiaLosAvisosYAbreLosMosaicos()
        {
            // Uses a plain login rather than Ana(), because the first prompt itself is under test.
            using var t = Telefono.Ingresado(Servidor.Paciente, Servidor.PacientePassword);
            Assert.Equal("Tienes seguimientos pendientes. ¿Deseas contestarlos ahora?", Aviso(t));
            t.Phone.Answer("No");
            var ana = t.Servidor.Store.Usuario(1);
            // Saves the weight and the COVID answers before clearing them, so the second half of
            // the test can restore them and see the prompts stop.
            var (peso, covid) = (ana.Perfil.Peso, ana.Historial["CuestionarioCovid"]);
            ana.Perfil.Peso = "";
            ana.Historial.Remove("CuestionarioCovid");

            // Leaving Inicio and returning makes the home check the required information again.
            // The first "No" declines the profile prompt, the second declines a further prompt,
            // and then the COVID prompt appears.
            t.Phone.TabTo("Perfil").TabTo("Inicio");
            Assert.Equal("Tu perfil está incompleto. ¿Deseas completarlo ahora?", Aviso(t));
            t.Phone.Answer("No").Answer("No");
            Assert.Equal("Debes contestar el cuestionario COVID-19. ¿Deseas contestarlo ahora?", Aviso(t));
            // While data is still missing, tapping a tile is refused with the profile prompt and
            // then the COVID prompt; declining both leaves the user on PrincipalPage.
            t.Phone.Answer("No").Tap("Próximos eventos");
            Assert.Equal("Debes completar tu perfil para entrar a esta sección. ¿Deseas completarlo ahora?", Aviso(t));
            t.Phone.Answer("No");
            Assert.Equal("Debes contestar el cuestionario COVID-19. ¿Deseas contestarlo ahora?", Aviso(t));
            t.Phone.Answer("No");
            Assert.IsType<PrincipalPage>(t.Phone.Page);

            ana.Perfil.Peso = peso;
            ana.Historial["CuestionarioCovid"] = covid;
            // Once the data is restored, only the single prompt answered "No" remains, and the
            // tile now opens the events list.
            t.Phone.TabTo("Perfil").TabTo("Inicio").Answer("No");
            Assert.Empty(t.Phone.Dialogs);
            t.Phone.Tap("Próximos eventos");
            Assert.IsType<EventosListPage>(t.Phone.Page);
        }

        [Fact]
        public void ProximosEventosMuestraUnEventoConSusSedes()
        {
            using var t = Ana();
            t.Phone.Tap("Próximos eventos");
            Assert.True(t.Phone.Shows("Feria de Bienestar y Movimiento"));
            t.Phone.Row("Jornada de Salud Articular");
            Assert.IsType<EventoPage>(t.Phone.Page);
            Assert.True(t.Phone.Shows("Calle Hospital 278") && t.Phone.Shows("Av. Ávila Camacho 2500"));
        }

        [Fact]
        public void SedeAbreElMapaGuardaLaAsistenciaYAbreSusSesiones()
        {
            using var t = Ana();
            Sede(t);
            // The patient already attends this venue, so the attendance button starts in its set
            // state.
            Assert.True(t.Phone.Shows("Cancelar asistencia (sí)"));
            t.Phone.Tap("Ver mapa");
            // The map is checked through the phone log: the opened URI must be a geo query whose q
            // value starts with 20 and ends with the venue name in parentheses.
            Assert.Contains(t.Phone.Log, l => l.StartsWith("[abre] geo:0,0?q=20") && l.EndsWith("(Hospital Civil - Auditorio Central)"));

            // The store is checked directly: cancelling removes the pair of user 1 and venue 1,
            // and confirming adds it back.
            t.Phone.Tap("Cancelar asistencia");
            Assert.DoesNotContain(new UsuarioSede(1, 1), t.Servidor.Store.Asistencias);
            // Reopening the venue must show the new state, with the button now unset.
            t.Phone.Back().Row("Calle Hospital 278");
            Assert.True(t.Phone.Shows("Confirmar asistencia (no)"));
            t.Phone.Tap("Confirmar asistencia");
            Assert.Contains(new UsuarioSede(1, 1), t.Servidor.Store.Asistencias);

            t.Phone.Row("Taller de ejercicios de movilidad");
            Assert.IsType<SesionPage>(t.Phone.Page);
        }

        [Fact]
        public void MisEventosListaLasSedesConfirmadasYAbreUna()
        {
            using var t = Ana();
            t.Phone.Tap("Mis eventos");
            // Only venues with a confirmed attendance are listed, so the other venue must not
            // appear.
            Assert.True(t.Phone.Shows("Hospital Civil - Auditorio Central"));
            Assert.False(t.Phone.Shows("Centro Cultural Zapopan"));
            t.Phone.Row("Hospital Civil");
            Assert.IsType<SedePage>(t.Phone.Page);
            Assert.True(t.Phone.Shows("Cancelar asistencia (sí)"));
        }

        [Fact]
        public async Task SeguimientoGuardaCadaTipoDePreguntaYDejaDeEstarPendiente()
        {
            // The attachment gets a unique name in the temp folder so that runs do not share it;
            // the test deletes it at the end.
            var archivo = Path.Combine(Path.GetTempPath(), "receta-" + Guid.NewGuid().ToString("N") + ".txt");
            File.WriteAllText(archivo, "Receta: paracetamol 500 mg");
            using var t = Telefono.Ingresado(Servidor.Paciente, Servidor.PacientePassword);
            // Answering "Sí" to the start-up prompt leads to the follow-up list, where the knee
            // follow-up is opened.
            t.Phone.Answer("Sí").Row("Seguimiento de dolor de rodilla");

            t.Phone.Row("¿Cómo se sintió hoy?").Type("¿Cómo se sintió hoy?", "Mejor que ayer").Tap("Guardar");
            t.Phone.Row("Suba una foto").Hook("file", archivo).Tap("Seleccionar archivo").Tap("Guardar");
            t.Phone.Row("Síntomas presentes");
            // These switches are chosen by their order among items of kind "interruptor" rather
            // than by fixed numbers. The first and the third are turned on, and the detail for the
            // first is typed under its caption. The summary joins them as "Inflamación:por la
            // tarde | Dolor al subir escaleras".
            var interruptores = t.Phone.Items.Where(i => i.Kind == "interruptor").ToList();
            t.Phone.Toggle(interruptores[0].Number.ToString()).Type("Inflamación", "por la tarde")
                .Toggle(interruptores[2].Number.ToString()).Tap("Guardar");
            t.Phone.Row("Medicamento tomado").Pick("Seleccione un medicamento", "Ibuprofeno").Tap("Guardar");
            // The slider value 2.4 comes back as the label "Moderado" in the summary checked
            // below.
            t.Phone.Row("Nivel de dolor").Slide("Nivel de dolor", 2.4).Tap("Guardar");
            t.Phone.Row("Describa su actividad").Type("Describa su actividad física de la semana", "Caminé 30 minutos").Tap("Guardar");

            foreach (var respuesta in new[] { "¿Cómo se sintió hoy? · Mejor que ayer", "Se cargó el archivo .txt",
                "Inflamación:por la tarde | Dolor al subir escaleras", "Medicamento tomado · Ibuprofeno", "Nivel de dolor · Moderado" })
                Assert.True(t.Phone.Shows(respuesta), respuesta);
            t.Phone.Row("Medicamento tomado");
            Assert.True(t.Phone.Shows("Seleccione un medicamento: Ibuprofeno"));
            t.Phone.Back().Row("Suba una foto").Tap("Ver archivo cargado");
            // Takes the last log entry that starts with "[abre] ". Substring(7) drops that
            // seven-character prefix and leaves the URL, whose download must return the text
            // written above.
            var url = t.Phone.Log.Last(l => l.StartsWith("[abre] ")).Substring(7);
            using (var http = new HttpClient())
                Assert.Equal("Receta: paracetamol 500 mg", await http.GetStringAsync(url));

            // Backing out to the home must raise no prompt, since the answered follow-up is no
            // longer pending. The follow-up list then shows the other follow-up but not this one.
            t.Phone.Back().Back().Back();
            Assert.Empty(t.Phone.Dialogs);
            t.Phone.Tap("Seguimiento");
            Assert.False(t.Phone.Shows("Seguimiento de dolor de rodilla"));
            Assert.True(t.Phone.Shows("Control de sueño"));
            File.Delete(archivo);
        }

        [Fact]
        public void CadaPreguntaDeSeguimientoPideSuRespuesta()
        {
            using var t = Telefono.Ingresado(Servidor.Paciente, Servidor.PacientePassword);
            t.Phone.Answer("Sí").Row("Seguimiento de dolor de rodilla");
            // Each pair is a question and the alert that saving it without an answer must raise.
            // After each pair the alert is dismissed and the question page is left.
            foreach (var (pregunta, mensaje) in new[] { ("¿Cómo se sintió hoy?", "Debe modificar el texto."),
                ("Suba una foto", "Debe seleccionar un archivo."), ("Síntomas presentes", "Selecciona una opción."),
                ("Medicamento tomado", "Debe seleccionar una opción.") })
            {
                t.Phone.Row(pregunta).Tap("Guardar");
                Assert.Equal(mensaje, Aviso(t));
                t.Phone.Answer("Ok").Back();
            }
            // No item in any follow-up may be marked answered, which shows that none of the
            // refused saves reached the store.
            Assert.DoesNotContain(t.Servidor.Store.Seguimientos.SelectMany(c => c.Items), i => i.Contestado);
        }

        [Fact]
        public void SesionSeMarcaFavoritaSeReservaYApareceEnFavoritosYMisSesiones()
        {
            using var t = Ana();
            Sede(t);
            // Tapping the icon adds the session, as both the alert and the later Favoritos check
            // show.
            t.Phone.Row("Taller de ejercicios de movilidad").Tap("icono f08a");
            Assert.Equal("\"Taller de ejercicios de movilidad\" se agregó a tus sesiones.", Aviso(t));
            t.Phone.Answer("OK").Tap("Reservar lugar");
            Assert.Equal("Tu lugar quedó reservado.", Aviso(t));
            // Tapping the static map image must open a geo URI of the same form as the venue map.
            t.Phone.Answer("OK").Tap("staticmap");
            Assert.StartsWith("[abre] geo:0,0?q=20", t.Phone.Log.Last());
            // The first number is the user and the second the session; the same pair must be
            // stored both as a favourite and as a reservation.
            Assert.Contains(new UsuarioSesion(1, 2), t.Servidor.Store.Favoritos);
            Assert.Contains(new UsuarioSesion(1, 2), t.Servidor.Store.Reservas);

            // Four Backs return to the home, whose prompt is declined before switching to the
            // profile tab.
            t.Phone.Back().Back().Back().Back().Answer("No").TabTo("Perfil").Row("Favoritos");
            Assert.True(t.Phone.Shows("Taller de ejercicios de movilidad"));
            t.Phone.Back().Row("Mis sesiones").Row("Taller de ejercicios de movilidad");
            Assert.IsType<SesionPage>(t.Phone.Page);
            Assert.True(t.Phone.Shows("Liberar lugar (sí)"));
        }

        [Fact]
        public void SesionSinLugaresRechazaLaReservacion()
        {
            using var t = Ana();
            // This extra reservation for session 2 fills the session, so the patient's reservation
            // is refused and nothing is stored for user 1.
            t.Servidor.Store.Reservas.Add(new UsuarioSesion(4, 2));   // with Luis's, the two seats are taken
            Sede(t);
            t.Phone.Row("Taller de ejercicios de movilidad").Tap("Reservar lugar");
            Assert.Equal("Sin lugares disponibles.", Aviso(t));
            t.Phone.Answer("OK");
            Assert.True(t.Phone.Shows("Reservar lugar (no)"));
            Assert.DoesNotContain(new UsuarioSesion(1, 2), t.Servidor.Store.Reservas);
        }

        [Fact]
        public void ExpositorEscaneaElCodigoDeUnAsistente()
        {
            using var t = Telefono.Ingresado(Expositor, ExpositorPassword);
            Sede(t);
            // Opens a session, taps the scan icon, chooses to read a code and feeds a string that
            // is not a stored code, which must be denied.
            t.Phone.Row("Conferencia: cuidado de las articulaciones").Tap("icono f142").Answer("Leer código").Hook("scan", "no-es-un-codigo");
            Assert.Equal("Acceso denegado", Aviso(t));

            // A fresh code for user 1 must be accepted, show the patient's name and store a
            // check-in for user 1 at venue 1, session 1.
            t.Phone.Answer("OK").Back().Tap("icono f142").Answer("Leer código").Hook("scan", CodigoDeAna(t));
            Assert.IsType<AccesoAceptadoPage>(t.Phone.Page);
            Assert.True(t.Phone.Shows("Acceso autorizado") && t.Phone.Shows("Ana María López García"));
            Assert.Contains(t.Servidor.Store.CheckIns, c => c.IdUser == 1 && c.IdSede == 1 && c.IdSesion == 1);
        }

        [Fact]
        public void EstacionDeRegistroPideSedeYRegistraElCodigo()
        {
            using var t = Telefono.Ingresado(Expositor, ExpositorPassword);
            var codigo = CodigoDeAna(t);
            // Typing a code before a venue is chosen is refused with a prompt to pick one.
            t.Phone.TabTo("Perfil").Row("Lector QR").Type("Coloca el cursor", codigo);
            Assert.Equal("Debe seleccionar una sede.", Aviso(t));

            // The pickers are chosen in cascade: event, then venue, then session. Each option is
            // given by the start of its text.
            t.Phone.Answer("OK").Pick("Seleccione un evento", "Jornada").Pick("Seleccione una sede", "Hospital Civil")
                .Pick("Seleccione una sesión", "Conferencia").Type("Coloca el cursor", codigo);
            Assert.IsType<AccesoAceptadoPage>(t.Phone.Page);
            Assert.True(t.Phone.Shows("Ana María López García") && t.Phone.Shows("Registrado"));
            // A record with-copy resets the check-in time to default on both sides, so the
            // comparison ignores when the scan happened.
            Assert.Contains(new CheckIn(1, 1, 1, 1, default), t.Servidor.Store.CheckIns.Select(c => c with { Fecha = default }));
            t.Phone.Tap("OK");
            Assert.IsType<QrLectorPage>(t.Phone.Page);
        }

        [Fact]
        public void EstacionDeRegistroAlCambiarDeEventoMuestraSoloSusSedes()
        {
            using var t = Telefono.Ingresado(Expositor, ExpositorPassword);
            t.Phone.TabTo("Perfil").Row("Lector QR").Pick("Seleccione un evento", "Jornada").Pick("Seleccione una sede", "Hospital Civil")
                .Pick("Seleccione un evento", "Feria");
            // Changing the event clears the chosen venue. The picker shows a dash, with the new
            // event's venue in parentheses.
            Assert.True(t.Phone.Shows("Seleccione una sede: —  (Parque Metropolitano)"));

            t.Phone.Pick("Seleccione una sede", "Parque").Type("Coloca el cursor", CodigoDeAna(t));
            // No session is picked here, so the check-in is stored with IdSesion 0 and the screen
            // reports registration without a confirmed attendance.
            Assert.True(t.Phone.Shows("Registrado sin confirmación de asistencia"));
            Assert.Contains(t.Servidor.Store.CheckIns, c => c.IdUser == 1 && c.IdSede == 3 && c.IdSesion == 0);
        }

        [Fact]
        public void CodigoDeAccesoMuestraElCodigoVigenteYSuCuentaAtras()
        {
            using var t = Ana();
            t.Phone.TabTo("Perfil").Row("Código de acceso");
            // Single() also asserts that the store holds exactly one code for user 1 once the page
            // is open.
            var codigo = t.Servidor.Store.Codigos.Single(c => c.Value.IdUser == 1).Key;
            Assert.True(t.Phone.Shows(codigo));
            // The countdown is read as numbered screen items: a minutes field of 00 or 01, a colon
            // item and a seconds field from 00 to 59, as in "3. 01", "4. :", "5. 42".
            Assert.Matches(@"\. 0[01]\s+\d+\. :\s+\d+\. [0-5]\d\b", t.Phone.Screen);
        }
    }
}
