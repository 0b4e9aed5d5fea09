/*
 * Exercises the profile tab as the seeded patient: personal data and its validation, removing and
 * adding organisations through the privacy notice, switching to and creating associated accounts,
 * billing data and an organisation questionnaire. Each test starts from Ana(), which logs in and
 * dismisses the home prompt. It then drives the app with typing, picks, taps and dialog answers,
 * and reads results either from dialogs (Aviso takes the newest message) or from the server's
 * Store. Some tests first edit the store's records directly to force a prompt or a validation
 * message.
 */
using System.IO;
using System.Linq;
using FenviVia.Entities;
using FenviVia.Resources;
using FenviVia.Views;
using Xunit;

namespace FenviVia.Tests
{
    /// <summary>The profile tab's jobs (J25-J30) and the organisation questionnaire (U1), as Ana uses them.</summary>
    public class PerfilJobsTests
    {
        /// <summary>Ana, logged in before, past the home page's prompt about pending follow-ups.</summary>
        static Telefono Ana()
        {
            var t = Telefono.Ingresado(Servidor.Paciente, Servidor.PacientePassword);
            t.Phone.Answer("No");
            return t;
        }

        /// <summary>
        /// Dialogs keeps the dialogs shown, so Last() is the one just raised. Tests answer it
        /// before the next action.
        /// </summary>
        static string Aviso(Telefono t) => t.Phone.Dialogs.Last().Message;

        [Fact]
        public void J25_PerfilGuardadoSeVeAlReabrirYElInicioDejaDePedirlo()
        {
            using var t = Ana();
            // Clearing Ocupacion on the server makes the profile incomplete. Reopening Inicio
            // through the Perfil tab then raises CompletaPerfilPregunta.
            t.Servidor.Store.PorCorreo(Servidor.Paciente).Perfil.Ocupacion = null;
            t.Phone.TabTo("Perfil").TabTo("Inicio");
            Assert.Equal(AppResources.CompletaPerfilPregunta, Aviso(t));

            // Four bytes are written to a temporary file whose path is given to the photo hook
            // before the picture is requested through Galeria.
            var foto = Path.GetTempFileName();
            File.WriteAllBytes(foto, new byte[] { 0x89, 0x50, 0x4E, 0x47 });
            // Answering "Sí" opens the profile form. The picks replace the country and state shown
            // first ("México", "Jalisco").
            t.Phone.Answer("Sí").Type("Ocupación", "Ingeniera").Pick("México", "España").Pick("Jalisco", "Galicia").Hook("photo", foto);
            t.Phone.Tap("3").Answer(AppResources.Galeria).Tap("Guardar");
            Assert.Equal(AppResources.GuardadoExito, Aviso(t));
            t.Phone.Answer("OK");
            // After a successful save, the home page must not ask again to complete the profile.
            Assert.DoesNotContain(t.Phone.Dialogs, d => d.Message == AppResources.CompletaPerfilPregunta);

            // "No" dismisses the home page's remaining prompt before the personal information page
            // is reopened.
            t.Phone.Answer("No").TabTo("Perfil").Tap(AppResources.InformacionPersonal);
            Assert.True(t.Phone.Shows("Ocupación: \"Ingeniera\""));
            Assert.True(t.Phone.Shows("España: —") && t.Phone.Shows("Galicia: —"));
            Assert.StartsWith("/files/", t.Servidor.Store.PorCorreo(Servidor.Paciente).Foto);
        }

        [Fact]
        public void J25_CadaCampoObligatorioDelPerfilDaSuMensaje()
        {
            using var t = Ana();
            var p = t.Servidor.Store.PorCorreo(Servidor.Paciente).Perfil;
            // These fields are nulled on the server so that each validation in the chain below can
            // fire. The form then opens with them empty.
            p.Peso = p.Genero = p.EstadoCivil = p.Ocupacion = p.NombreContactoEmergencia = null;
            p.CountryCode = p.TelefonoMovil = p.CountryCodeContactoEmergencia = p.CountryCodeMedicoCabecera = null;
            t.Phone.TabTo("Perfil").Tap(AppResources.InformacionPersonal);

            // Guardar taps save, expects the given message as the newest dialog and closes it.
            // Each later step fills in the field the previous message named, so the order of
            // messages is the order in which the form checks its fields.
            void Guardar(string mensaje)
            {
                t.Phone.Tap("Guardar");
                Assert.Equal(mensaje, Aviso(t));
                t.Phone.Answer("OK");
            }
            t.Phone.Type("Nombre", "");
            Guardar(AppResources.NombreObligatorio);
            t.Phone.Type("Nombre", "Ana María").Type("Apellido paterno", "");
            Guardar(AppResources.ApellidoObligatorio);
            t.Phone.Type("Apellido paterno", "López");
            Guardar(AppResources.PesoObligatorio);
            t.Phone.Type("Peso", "62");
            Guardar(AppResources.GeneroObligatorio);
            t.Phone.Tap(AppResources.FemeninoCortado);
            Guardar(AppResources.EstadoCivilObligatorio);
            t.Phone.Pick(AppResources.EstadoCivil, AppResources.CasadoA);
            Guardar(AppResources.OcupacionObligatorio);
            t.Phone.Type("Ocupación", "Contadora");
            Guardar(AppResources.ContactoEmergenciaObligatorio);
            t.Phone.Type(AppResources.NombreContactoEmergencia, "Jorge López");
            // Once the emergency contact name is set, the check moves to the patient's own country
            // code.
            Guardar(AppResources.SeleccionarCodigo);
            t.Phone.Pick("31", "+52 ");
            // With a code but no number, the empty-phone message comes first. After that, both
            // "123" and "5" are rejected as invalid.
            Guardar(AppResources.ElTelefononopuedequedarvacio);
            t.Phone.Type(AppResources.NumeroLocal, "123");
            Guardar(AppResources.NumeroNoValido);
            t.Phone.Type(AppResources.NumeroLocal, "5");   // too short to parse
            Guardar(AppResources.NumeroNoValido);
            t.Phone.Type(AppResources.NumeroLocal, "3312345678");
            Guardar(AppResources.SeleccionarCodigoContactoEmergencia);
            t.Phone.Pick("35", "+52 ").Type(AppResources.TelefonoContactoEmergencia, "12");
            Guardar(AppResources.NumeroContactoEmergenciaNoValido);
            t.Phone.Type(AppResources.TelefonoContactoEmergencia, "");   // optional: an emptied number is not checked
            // An emptied emergency number skips its validity check, so the doctor's country code
            // is checked next. Typing a valid number gives the same message, because that code is
            // still unpicked.
            Guardar(AppResources.SeleccionarCodigoMedicoCabecera);
            t.Phone.Type(AppResources.TelefonoContactoEmergencia, "3398765432");
            Guardar(AppResources.SeleccionarCodigoMedicoCabecera);
            t.Phone.Pick("39", "+52 ").Type(AppResources.TelefonoMedicoParticularCabecera, "12");
            Guardar(AppResources.NumeroMedicoCabeceraNoValido);
            t.Phone.Type(AppResources.TelefonoMedicoParticularCabecera, "").Type("Estatura", "1.64");   // optional too
            // A height of "1.64" is rejected with CampoEstaturaCm. It is still rejected once the
            // doctor's number is valid, so the chain ends there.
            Guardar(AppResources.CampoEstaturaCm);
            t.Phone.Type(AppResources.TelefonoMedicoParticularCabecera, "3336151200");
            Guardar(AppResources.CampoEstaturaCm);
            // No save succeeded, so the weight nulled on the server is still null.
            Assert.Null(p.Peso);
        }

        [Fact]
        public void J26_EliminarUnaOrganizacionPideConfirmacionYRetiraElAcceso()
        {
            using var t = Ana();
            var ana = t.Servidor.Store.PorCorreo(Servidor.Paciente);
            t.Phone.TabTo("Perfil").Tap(AppResources.Organizaciones).Menu("Clínica del Dolor", "Eliminar");
            // Removal asks first, and "No" leaves organisation 1 in the user's list.
            Assert.Equal(AppResources.OrganizacionConfirmacionEliminar, Aviso(t));
            t.Phone.Answer("No");
            Assert.Contains(1, ana.Organizaciones);

            t.Phone.Menu("Clínica del Dolor", "Eliminar").Answer("Sí");
            Assert.Equal(AppResources.AccesoATuInformacionRemovido, Aviso(t));
            t.Phone.Answer("Ok");
            Assert.Empty(ana.Organizaciones);
            Assert.False(t.Phone.Shows("Clínica del Dolor"));
        }

        [Fact]
        public void J27_AceptarElAvisoDePrivacidadEnlazaLaOrganizacion()
        {
            using var t = Ana();
            // Adding an organisation means picking it and confirming, reading its description
            // page, then accepting the privacy notice.
            t.Phone.TabTo("Perfil").Tap(AppResources.Organizaciones).Tap(AppResources.AgregarOrganizacion).Row("Fundación Movimiento Sano").Answer("Sí");
            Assert.True(t.Phone.Shows("Hábitos de actividad física"));
            t.Phone.Tap("Aceptar");
            Assert.True(t.Phone.Shows(AppResources.AvisoPrivacidad));
            t.Phone.Tap("Aceptar");
            Assert.Equal(AppResources.AccesoInformacionOrganizacion, Aviso(t));
            t.Phone.Answer("Ok");
            // Linking ends on HistorialPage, with the new organisation shown as a row.
            Assert.IsType<HistorialPage>(t.Phone.Page);
            Assert.True(t.Phone.Shows("[fila] Fundación Movimiento Sano"));
        }

        [Fact]
        public void J27_RechazarElAvisoDePrivacidadNoEnlazaNada()
        {
            using var t = Ana();
            t.Phone.TabTo("Perfil").Tap(AppResources.Organizaciones).Tap(AppResources.AgregarOrganizacion).Row("Fundación Movimiento Sano").Answer("Sí")
                .Tap("Aceptar").Tap("Rechazar");
            // Rejecting the privacy notice returns to the organisations list, and the user still
            // belongs only to organisation 1.
            Assert.IsType<OrganizacionesPage>(t.Phone.Page);
            Assert.Equal(new[] { 1 }, t.Servidor.Store.PorCorreo(Servidor.Paciente).Organizaciones);
        }

        [Fact]
        public void J28_CambiarALaCuentaAsociadaYVolverAlTitular()
        {
            using var t = Ana();
            t.Phone.TabTo("Perfil").Tap(AppResources.CuentasAsociadas).Row("Sofía López García");
            // Choosing an associated account asks for confirmation and names that account.
            Assert.Contains("Sofía López García", Aviso(t));
            t.Phone.Answer("Sí");
            Assert.True(Settings.IsCuentaAsociada);
            // While switched, the page shows the associated account's name plus the Titular label
            // with the patient's name.
            Assert.True(t.Phone.Shows("Sofía López García") && t.Phone.Shows(AppResources.Titular + ": Ana María López García"));

            // "No" dismisses the follow-up prompt that opens after the switch. Switching back to
            // the holder restores Settings.User to the patient's e-mail.
            t.Phone.Answer("No").TabTo("Perfil").Tap(AppResources.CuentasAsociadas).Row("Ana María López García").Answer("Sí");
            Assert.False(Settings.IsCuentaAsociada);
            Assert.Equal(Servidor.Paciente, Settings.User);
            Assert.False(t.Phone.Shows(AppResources.Titular + ":"));
            // A second switch, after another tap on the Perfil tab, also opens Inicio with its prompts.
            Assert.True(t.Phone.Shows("[pestaña] Inicio *"));
            Assert.Equal(AppResources.TienesSeguimientosPendientesDeseaProcederContestarlos, Aviso(t));
        }

        [Fact]
        public void J29_UnaCuentaAsociadaNuevaApareceEnLaLista()
        {
            using var t = Ana();
            t.Phone.TabTo("Perfil").Tap(AppResources.CuentasAsociadas).Tap(AppResources.AgregarCuenta)
                .Type(AppResources.Nombre, "Mateo").Type(AppResources.ApellidoPaterno, "López").Type("E-mail", "mateo@fenvivia.example")
                .Type(AppResources.NumeroLocal, "3312345679").Tap(AppResources.Registrarse);
            // Registration confirms with a dialog. After OK, the new account appears in the list.
            t.Phone.Answer("OK");
            Assert.True(t.Phone.Shows("[fila] Mateo López"));
            // The new user's IdUserPadre is 1, the id under which the other tests find the
            // patient's answers.
            Assert.Equal(1, t.Servidor.Store.PorCorreo("mateo@fenvivia.example").IdUserPadre);
        }

        [Fact]
        public void J29_LaCuentaAsociadaPideNombreApellidoYUnTelefonoValido()
        {
            using var t = Ana();
            t.Phone.TabTo("Perfil").Tap(AppResources.CuentasAsociadas).Tap(AppResources.AgregarCuenta);
            // Registrar taps Registrarse, expects the message and dismisses it. The fields are
            // filled one at a time so that each message is reached in order.
            void Registrar(string mensaje)
            {
                t.Phone.Tap(AppResources.Registrarse);
                Assert.Equal(mensaje, Aviso(t));
                t.Phone.Answer("OK");
            }
            Registrar(AppResources.NombreObligatorio);
            t.Phone.Type(AppResources.Nombre, "Mateo");
            Registrar(AppResources.ApellidoObligatorio);
            t.Phone.Type(AppResources.ApellidoPaterno, "López");
            Registrar(AppResources.ElTelefononopuedequedarvacio);
            t.Phone.Type(AppResources.NumeroLocal, "123");
            Registrar(AppResources.NumeroNoValido);
            t.Phone.Type(AppResources.NumeroLocal, "5");   // too short to parse
            Registrar(AppResources.NumeroNoValido);
            // After all the failed attempts, only one user still has parent 1, so none of them
            // created an account.
            Assert.Single(t.Servidor.Store.D.Usuarios, u => u.IdUserPadre == 1);
        }

        [Fact]
        public void J30_LosDatosDeFacturacionGuardadosSeVenAlReabrir()
        {
            using var t = Ana();
            t.Phone.TabTo("Perfil").Tap(AppResources.DatosFacturacion).Type(AppResources.Seguro, "Seguros Atlas").Type(AppResources.Poliza, "POL-123")
                .Tap(AppResources.Guardar);
            Assert.Equal(AppResources.GuardadoExito, Aviso(t));
            // Going back and reopening reloads the billing page, which must show the saved insurer
            // and policy.
            t.Phone.Answer("OK").Back().Tap(AppResources.DatosFacturacion);
            Assert.True(t.Phone.Shows("\"Seguros Atlas\"") && t.Phone.Shows("\"POL-123\""));
        }

        [Fact]
        public void U1_ElCuestionarioDeLaOrganizacionSeContestaDesdeElPerfil()
        {
            using var t = Ana();
            // Opens the organisation's questionnaire, picks a question by its text and toggles one
            // option on.
            t.Phone.TabTo("Perfil").Tap(AppResources.VerCuestionarios).Row("Clínica del Dolor").Row("¿Con qué frecuencia")
                .Toggle("3 o más veces por semana").Tap(AppResources.GuardarCambios);
            // The question row then shows its text, a "*" and the chosen option.
            Assert.True(t.Phone.Shows("¿Con qué frecuencia realiza actividad física? · * · 3 o más veces por semana"));
            t.Phone.Type("Dolor en la rodilla derecha al caminar", "Dolor de espalda").Tap(AppResources.GuardarCambios);
            Assert.Equal(AppResources.GuardadoExito, Aviso(t));

            // Answers for user 1 are read back from the store after the second save, which also
            // wrote the edited free text.
            var respuestas = t.Servidor.Store.D.Respuestas.Where(r => r.IdUser == 1).ToList();
            Assert.Contains(respuestas, r => r.IdPregunta == 102 && r.IdPreguntaOpcion == 1008);
            Assert.DoesNotContain(respuestas, r => r.IdPreguntaOpcion == 1007);
            Assert.Contains(respuestas, r => r.IdPregunta == 103 && r.TextoExtra == "Dolor de espalda");
        }

        [Fact]
        public void U1_ElCuestionarioPideFechaPasadaYLosCamposObligatorios()
        {
            using var t = Ana();
            // A birth date in the future is refused with ErrorFechaNac.
            t.Phone.TabTo("Perfil").Tap(AppResources.VerCuestionarios).Row("Clínica del Dolor").Pick(AppResources.FechaNacimiento, "2099-01-01")
                .Tap(AppResources.GuardarCambios);
            Assert.Equal(AppResources.ErrorFechaNac, Aviso(t));
            // With a valid past date, emptying the weight triggers the required-questions message.
            t.Phone.Answer("OK").Pick(AppResources.FechaNacimiento, "1988-04-12").Type(AppResources.Peso, "").Tap(AppResources.GuardarCambios);
            Assert.Equal(AppResources.PreguntasObligarorias, Aviso(t));
        }
    }
}
