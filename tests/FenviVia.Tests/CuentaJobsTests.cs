/*
 * Drives the account screens through the headless phone: opening sign-up and login, registering
 * with a photo, each validation message of the sign-up, login, recover-password and
 * change-password forms, the remember-password switch, automatic sign-in on restart, sign-out, and
 * the privacy and about pages. Most tests build a Telefono, which the using disposes at the end,
 * and check both what the phone shows and what the Servidor store then holds. J5 and J7 instead
 * keep one Servidor for the whole test and launch the app several times through Arranca, checking
 * what the stored Settings bring back on each launch. Aviso reads the newest dialog and answers
 * it, so each expected alert must be dismissed before the next step.
 */
using System;
using System.IO;
using System.Linq;
using FenviVia.Entities;
using FenviVia.Resources;
using FenviVia.Views;
using FenviVia.Views.Navigation;
using HeadlessPhone;
using Xamarin.Forms;
using Xunit;

namespace FenviVia.Tests
{
    /// <summary>The account jobs J1-J11 from the app's start on the phone.</summary>
    public class CuentaJobsTests
    {
        /// <summary>
        /// Launches the app on a phone whose output is thrown away; the caller owns the Servidor
        /// and must dispose the phone before launching again.
        /// </summary>
        static Phone Arranca() => Launcher.Launch(p => p.Output = TextWriter.Null);

        /// <summary>
        /// Checks the newest dialog's message and then answers it with the given button, OK by
        /// default; an older dialog still open would not be the one checked.
        /// </summary>
        static void Aviso(Phone p, string mensaje, string boton = "OK")
        {
            Assert.Equal(mensaje, p.Dialogs.Last().Message);
            p.Answer(boton);
        }

        /// <summary>
        /// Any dialog still open after sign-in is answered No before switching to the Perfil tab.
        /// </summary>
        static Phone Perfil(Telefono t)
        {
            if (t.Phone.Dialogs.Count > 0) t.Phone.Answer("No");
            return t.Phone.TabTo("Perfil");
        }

        /// <summary>
        /// Fills only what the sign-up form needs before its password and e-mail checks. Toggling
        /// the element addressed as 13 opens the terms page (see J3), and its Aceptar turns the
        /// switch on. Picking Mexico is what later gives the country code 52 in J2.
        /// </summary>
        static Phone Registro(Phone p) => p.Tap("Regístrate").Type("Nombre", "Lucía").Type("Apellido paterno", "Ramos")
            .Toggle("13").Tap("Aceptar").Pick("9", "Mexico").Type("Número local", "5512345678");

        /// <summary>
        /// Each link swaps the app's MainPage outright, so the test checks MainPage rather than a
        /// navigation stack.
        /// </summary>
        [Fact]
        public void J1_RegistrateAbreElRegistroYLosEnlacesLlevanAlLoginYDeVuelta()
        {
            using var t = new Telefono();
            t.Phone.Tap("Regístrate");
            Assert.IsType<SignUpPage>(t.Phone.App.MainPage);
            t.Phone.Tap("¿Ya tienes cuenta? Inicia sesión");
            Assert.IsType<LoginPage>(t.Phone.App.MainPage);
            t.Phone.Tap("Regístrate");
            Assert.IsType<SignUpPage>(t.Phone.App.MainPage);
        }

        [Fact]
        public void J2_RegistroConFotoCreaLaCuentaYAbreElLoginLleno()
        {
            using var t = new Telefono();
            // A temporary file of a few fixed bytes serves as the photo that the photo hook queues
            // for the camera or gallery.
            var foto = Path.GetTempFileName();
            File.WriteAllBytes(foto, new byte[] { 0x89, 0x50, 0x4E, 0x47, 1, 2, 3 });
            // Tomar foto offers a choice, and answering Galeria takes the queued photo.
            Registro(t.Phone).Type("Apellido materno", "Gil").Type("E-mail", "lucia@fenvivia.example")
                .Type("Contraseña", "1234").Type("Confirmar contraseña", "1234").Pick("8", "1990-05-01")
                .Hook("photo", foto).Tap("Tomar foto").Answer(AppResources.Galeria).Tap("Registrarse");
            // The file is removed only after Registrarse has been tapped.
            File.Delete(foto);

            // The success message is the resource text, a space, and the new e-mail.
            Aviso(t.Phone, AppResources.RegistroCorrecto + " lucia@fenvivia.example");
            var u = t.Servidor.Store.PorCorreo("lucia@fenvivia.example");
            Assert.Equal("Lucía Ramos Gil", u.NombreCompleto);
            // The date picked in element 8 becomes the birth date, and Mexico becomes the country
            // code 52.
            Assert.Equal(new DateTime(1990, 5, 1), u.Perfil.FechaNacimiento);
            Assert.Equal("52", u.Perfil.CountryCode);
            // The photo counts as uploaded when the last path segment of the account's Foto is a
            // key in the store's files.
            Assert.True(t.Servidor.Store.Archivos.ContainsKey(u.Foto.Split('/').Last()));
            Assert.IsType<LoginPage>(t.Phone.Page);
            Assert.True(t.Phone.Shows("Correo electrónico: \"lucia@fenvivia.example\""));
            // Signing in straight away reaches RootPage, so the filled login form also carries the
            // new password.
            t.Phone.Tap("Inicia sesión");
            Assert.IsType<RootPage>(t.Phone.App.MainPage);
        }

        /// <summary>
        /// Each tap shows only the first rule that still fails, so the fields are filled one at a
        /// time in the order the form checks them.
        /// </summary>
        [Fact]
        public void J2_RegistroMuestraCadaMensajeDeValidacion()
        {
            using var t = new Telefono();
            var p = t.Phone.Tap("Regístrate");
            Aviso(p.Tap("Registrarse"), AppResources.NombreObligatorio);
            Aviso(p.Type("Nombre", "Lucía").Tap("Registrarse"), AppResources.ApellidoObligatorio);
            Aviso(p.Type("Apellido paterno", "Ramos").Tap("Registrarse"), AppResources.DebeAceptarTerminosYCondiciones);
            // With the terms accepted, an empty phone number is the next failure.
            Aviso(p.Toggle("13").Tap("Aceptar").Tap("Registrarse"), AppResources.ElTelefononopuedequedarvacio);
            Aviso(p.Type("Número local", "123").Tap("Registrarse"), AppResources.NumeroNoValido);
            Aviso(p.Type("Número local", "5").Tap("Registrarse"), AppResources.NumeroNoValido);   // too short to parse
            // Clearing the number brings back the empty-number message instead of the
            // invalid-number one.
            Aviso(p.Type("Número local", "").Tap("Registrarse"), AppResources.ElTelefononopuedequedarvacio);
            // E-mail is still empty here, so no e-mail rule is checked before the password match.
            Aviso(p.Pick("9", "Mexico").Type("Número local", "5512345678").Type("Contraseña", "1234").Type("Confirmar contraseña", "4321")
                .Tap("Registrarse"), AppResources.LasContraseñasNoCoinciden);
            // A taken e-mail gets the server's own text, not a resource string, and the page stays
            // on sign-up.
            Aviso(p.Type("Confirmar contraseña", "1234").Type("E-mail", Servidor.Paciente).Tap("Registrarse"), "Ya existe una cuenta con ese correo.");
            Assert.IsType<SignUpPage>(p.App.MainPage);
        }

        /// <summary>
        /// Cancelar on the terms page leaves the switch off; the row addressed as 12 opens the same
        /// page, and Aceptar turns the switch on.
        /// </summary>
        [Fact]
        public void J3_TerminosDesdeElInterruptorOLaFilaFijanElInterruptor()
        {
            using var t = new Telefono();
            t.Phone.Tap("Regístrate").Toggle("13");
            Assert.IsType<TerminosCondicionesPage>(t.Phone.Page);
            t.Phone.Tap("Cancelar");
            Assert.True(t.Phone.Shows("[interruptor] Acepto los términos y condiciones: no"));
            t.Phone.Tap("12");
            Assert.IsType<TerminosCondicionesPage>(t.Phone.Page);
            t.Phone.Tap("Aceptar");
            Assert.True(t.Phone.Shows("[interruptor] Acepto los términos y condiciones: sí"));
        }

        [Fact]
        public void J4_IngresarLlevaALasPestanasYGuardaLaSesion()
        {
            using var t = new Telefono();
            t.Phone.Tap("Ingresa").Type("Correo electrónico", Servidor.Paciente).Type("Contraseña", Servidor.PacientePassword).Tap("Inicia sesión");
            // A patient lands on TabPage inside the RootPage detail, whereas the doctor in
            // ArranqueTests gets TabPageCliente.
            Assert.IsType<TabPage>(((NavigationPage)((RootPage)t.Phone.App.MainPage).Detail).RootPage);
            Assert.True(Settings.Registrado && Settings.Confirmado);
            Assert.True(t.Phone.Shows("Ana María López García"));
        }

        /// <summary>
        /// Missing e-mail is checked first, then missing password, and a wrong password gets the
        /// server's text; the app stays on login and is not confirmed.
        /// </summary>
        [Fact]
        public void J4_LoginMuestraCadaMensaje()
        {
            using var t = new Telefono();
            var p = t.Phone.Tap("Ingresa");
            Aviso(p.Tap("Inicia sesión"), AppResources.ValidacionCorreo);
            Aviso(p.Type("Correo electrónico", Servidor.Paciente).Tap("Inicia sesión"), AppResources.ValidacionPassword);
            Aviso(p.Type("Contraseña", "mala").Tap("Inicia sesión"), "El usuario o la contraseña son incorrectos.");
            Assert.IsType<LoginPage>(p.App.MainPage);
            Assert.False(Settings.Confirmado);
        }

        [Fact]
        public void J5_RecordarContrasenaGuardaOOlvidaLaContrasenaAlReiniciar()
        {
            // Settings are written before the first launch, so the login form opens already
            // filled.
            using var s = new Servidor();
            Settings.Registrado = true;
            Settings.User = Servidor.Paciente;
            Settings.Password = Servidor.PacientePassword;
            using (var p = Arranca())
            {
                Assert.True(p.Shows("Contraseña: \"•••••••••••\""));
                // Turning the remember switch off clears the password field at once.
                p.Toggle("Recordar contraseña");
                Assert.True(p.Shows("Contraseña: \"\""));
            }
            // After the restart the switch stays off and the stored password is empty, but the
            // e-mail is still kept.
            using (var p = Arranca())
            {
                Assert.True(p.Shows("Contraseña: \"\"") && p.Shows("Recordar contraseña: no"));
                Assert.Equal("", Settings.Password);
                Assert.True(p.Shows("Correo electrónico: \"paciente@fenvivia.example\""));
            }
        }

        [Fact]
        public void J6_RecuperarContrasenaEnviaElCorreoOMuestraElError()
        {
            using var t = new Telefono();
            var p = t.Phone.Tap("Ingresa").Tap("¿Olvidaste tu contraseña?");
            Assert.IsType<RecoverPassword>(p.Page);
            Aviso(p.Tap("Enviar"), AppResources.ValidacionCorreo);
            Aviso(p.Type("CORREO", "nadie@fenvivia.example").Tap("Enviar"), "No existe una cuenta con ese correo electrónico.");
            Aviso(p.Type("CORREO", Servidor.Paciente).Tap("Enviar"), AppResources.RecuperarContrasenaEnviada);
            Assert.IsType<LoginPage>(p.Page);
            Assert.Contains(t.Servidor.Store.Buzon, m => m.StartsWith("Para: " + Servidor.Paciente));
        }

        [Fact]
        public void J7_AlReiniciarReingresaSoloOVuelveAlLoginSiCambioLaContrasena()
        {
            using var s = new Servidor();
            // The first launch signs in by hand, which stores a token.
            using (var p = Arranca())
                p.Tap("Ingresa").Type("Correo electrónico", Servidor.Paciente).Type("Contraseña", Servidor.PacientePassword).Tap("Inicia sesión");
            var token = Settings.Token;
            // The second launch reaches RootPage with nothing typed and holds a new token, so it
            // signed in again with the stored credentials.
            using (var p = Arranca())
            {
                Assert.IsType<RootPage>(p.App.MainPage);
                Assert.NotEqual(token, Settings.Token);
            }
            // Once the server's password differs from the stored one, the automatic sign-in fails:
            // the next launch opens LoginPage with the e-mail kept and the token cleared.
            s.Store.CambiarPassword(s.Store.PorCorreo(Servidor.Paciente), "OtraClave1");
            using (var p = Arranca())
            {
                Assert.IsType<LoginPage>(p.App.MainPage);
                Assert.True(p.Shows("Correo electrónico: \"paciente@fenvivia.example\""));
                Assert.Equal("", Settings.Token);
            }
        }

        [Fact]
        public void J8_CambiarContrasenaGuardaLaNuevaYCierraLaPagina()
        {
            using var t = Telefono.Ingresado(Servidor.Paciente, Servidor.PacientePassword);
            // Saving updates both the stored password and the server, where the old password no
            // longer signs in.
            Perfil(t).Row("Cambiar contraseña").Type("Contraseña", "Nueva123").Type("Confirmación de contraseña", "Nueva123").Tap("Guardar");
            Aviso(t.Phone, AppResources.LaContraseñaSeActualizoCorrectamente);
            Assert.IsType<PrincipalPefilPage>(t.Phone.Page);
            Assert.Equal("Nueva123", Settings.Password);
            Assert.NotNull(t.Servidor.Store.Login(Servidor.Paciente, "Nueva123"));
            Assert.Null(t.Servidor.Store.Login(Servidor.Paciente, Servidor.PacientePassword));
        }

        /// <summary>
        /// The order is missing password, missing confirmation, then mismatch; CANCELAR returns to
        /// the profile and leaves the old password valid.
        /// </summary>
        [Fact]
        public void J8_CambiarContrasenaMuestraCadaMensaje()
        {
            using var t = Telefono.Ingresado(Servidor.Paciente, Servidor.PacientePassword);
            var p = Perfil(t).Row("Cambiar contraseña");
            Aviso(p.Tap("Guardar"), AppResources.DebeIngresarLaContrasena);
            Aviso(p.Type("Contraseña", "Nueva123").Tap("Guardar"), AppResources.DebeIngresarLaConfirmacionDeLaContrasena);
            Aviso(p.Type("Confirmación de contraseña", "Otra123").Tap("Guardar"), AppResources.LasContraseñasNoCoinciden);
            Assert.IsType<ChangePasswordPage>(p.Page);
            p.Tap("CANCELAR");
            Assert.IsType<PrincipalPefilPage>(p.Page);
            Assert.NotNull(t.Servidor.Store.Login(Servidor.Paciente, Servidor.PacientePassword));
        }

        [Fact]
        public void J9_CerrarSesionVuelveAlLoginLleno()
        {
            using var t = Telefono.Ingresado(Servidor.Paciente, Servidor.PacientePassword);
            var p = Perfil(t).Row("Cerrar sesión");
            // Answering No keeps the session.
            Aviso(p, AppResources.CerrarSesionPregunta, AppResources.No);
            Assert.IsType<RootPage>(p.App.MainPage);
            // Answering Si returns to a login form that still holds the e-mail and the masked
            // password, but the token is emptied and the account is no longer confirmed.
            Aviso(p.Row("Cerrar sesión"), AppResources.CerrarSesionPregunta, AppResources.Si);
            Assert.IsType<LoginPage>(p.App.MainPage);
            Assert.True(p.Shows("Correo electrónico: \"paciente@fenvivia.example\"") && p.Shows("Contraseña: \"•••••••••••\""));
            Assert.Equal("", Settings.Token);
            Assert.False(Settings.Confirmado);
        }

        [Fact]
        public void J10_AvisoDePrivacidadSeAbreYSeAcepta()
        {
            using var t = Telefono.Ingresado(Servidor.Paciente, Servidor.PacientePassword);
            var p = Perfil(t).Row("Términos y condiciones");
            Assert.IsType<AvisoPrivacidadHealthPage>(p.Page);
            // The page counts as showing the notice when it contains the notice's first line,
            // trimmed.
            Assert.True(p.Shows(AppResources.AvisoPrivacidadDescripcion.Split('\n')[0].Trim()));
            Assert.IsType<PrincipalPefilPage>(p.Tap("Aceptar").Page);
        }

        [Fact]
        public void J11_AcercaDeAbreSusEnlaces()
        {
            using var t = Telefono.Ingresado(Servidor.Paciente, Servidor.PacientePassword);
            var p = Perfil(t).Row("Acerca de");
            Assert.True(p.Shows($"{DateTime.Now.Year} © Vellaro Health"));
            // These two taps open outside links, which appear only in the phone's log.
            p.Tap("[imagen logo.jpg]").Tap("antes de enviar mensaje");
            Assert.Contains("[abre] https://axithealth.example/", p.Log);
            Assert.Contains("[abre] mailto:info@axithealth.example", p.Log);
            // The help link instead opens an in-app WebViewPage whose title is the address; Back
            // returns to the about page for the second logo.
            Assert.Equal("https://axithealth.example/", p.Tap("¿Necesitas ayuda?").Title);
            Assert.IsType<WebViewPage>(p.Page);
            Assert.Equal("http://www.zionrobotics.example", p.Back().Tap("[imagen logo_fenrelor.png]").Title);
        }
    }
}
