/*
 * Drives the doctor's flows through the phone, logged in as the seeded doctor: choosing the
 * current organization, opening a venue, searching its patients, recording treatments and viewing
 * a patient's answers. The helpers chain together. Sede opens the event and the venue row
 * captioned by the date seven days from today, formatted by Formato.Fecha. Buscar types a query
 * and taps the button with no text. Diagnostico searches with an empty query and opens the
 * patient. Punto and Cantidad find items by their order on screen, so changes to the page layout
 * move them.
 */
using System.Linq;
using FenviVia.Entities;
using FenviVia.Models;
using FenviVia.Resources;
using FenviVia.Views;
using HeadlessPhone;
using Xunit;

namespace FenviVia.Tests
{
    /// <summary>The doctor's jobs J36-J42, from the start as medico@fenvivia.example (TabPageCliente).</summary>
    public class MedicoJobsTests
    {
        static Telefono Medico() => Telefono.Ingresado(Servidor.Medico, Servidor.MedicoPassword);

        // Inicio → event → venue (SedeClientePage); the seeded venue is a week from today.
        static Phone Sede(Telefono t) => t.Phone.Row("Jornada de Salud Articular").Row(Backend.Formato.Fecha(System.DateTime.Today.AddDays(7)));

        // The venue's search button is the one with no text (a magnifier icon).
        static Phone Buscar(Phone p, string texto) =>
            p.Type("Buscar pacientes", texto).Tap(p.Items.Single(i => i.Kind == "botón" && string.IsNullOrWhiteSpace(i.Text)).Number.ToString());

        // The patient Ana on DiagnosticoPage.
        static Phone Diagnostico(Telefono t) => Buscar(Sede(t), "").Row("Ana María López García");

        // A body point by its place on DiagnosticoPage (0 = neck, 7 = thorax).
        static Shown Punto(Phone p, int n) => p.Items.Where(i => i.Text.StartsWith("(PuntoTratamiento)")).ElementAt(n);

        // The free-amount entry of a drug (0 = lidocaine ... 4 = PRP).
        static string Cantidad(Phone p, int n) => p.Items.Where(i => i.Kind == "texto" && i.Name == "ml").ElementAt(n).Number.ToString();

        [Fact]
        public void J36_LaOrganizacionElegidaQuedaActualYSaleEnLosEncabezados()
        {
            using var t = Medico();
            // Tapping the header button opens the organization list. Picking a row marks it
            // "Actual" and removes the mark from the previous one.
            var p = t.Phone.Tap("Clínica del Dolor Guadalajara").Row("Fundación Movimiento Sano");
            Assert.EndsWith("Actual", p.Find("Fundación Movimiento Sano").Text);
            Assert.DoesNotContain("Actual", p.Find("Clínica del Dolor Guadalajara").Text);

            // The header on both the home and the profile tab must show the chosen organization.
            p.Back();
            Assert.True(p.Shows("[botón] Fundación Movimiento Sano"));
            p.TabTo("Perfil");
            Assert.True(p.Shows("[botón] Fundación Movimiento Sano"));
            p.Row("Organizaciones");
            Assert.EndsWith("Actual", p.Find("Fundación Movimiento Sano").Text);
        }

        [Fact]
        public void J37_UnEventoYUnaSedeAbrenLaSedeDelMedico()
        {
            using var t = Medico();
            Assert.IsType<SedeClientePage>(Sede(t).Page);
            Assert.True(t.Phone.Shows("Hospital Civil - Auditorio Central"));
        }

        [Fact]
        public void J38_LaBusquedaListaLosPacientesDeLaSedeYAbreElDiagnostico()
        {
            using var t = Medico();
            // An empty query lists every patient of the venue. "ANA" then keeps only the matching
            // patient, so the match ignores case.
            var p = Buscar(Sede(t), "");
            Assert.True(p.Shows("Luis Hernández Castro"));
            Buscar(p, "ANA");
            Assert.False(p.Shows("Luis Hernández Castro"));

            // Patient rows show the age after a middle dot, so the row is addressed with it.
            p.Row("Ana María López García · 38 años");
            Assert.IsType<DiagnosticoPage>(p.Page);
            Assert.True(p.Shows("Ana María López García"));
        }

        [Fact]
        public void J39_ElTratamientoMarcaElPuntoSeGuardaYSeVuelveAMostrar()
        {
            using var t = Medico();
            var p = Diagnostico(t).Tap(Punto(t.Phone, 0).Number.ToString());
            Assert.IsType<TratamientoPage>(p.Page);
            // Fills the treatment for point 0: a zone switch, the 10 ml button, the amount 12 in
            // the fifth drug's entry, notes and the nerve block switch. It then picks another
            // doctor through the search page and accepts, after which the point reads "(sí)".
            p.Toggle("Facetas cervicales C4-C7").Tap("10 ml").Type(Cantidad(p, 4), "12").Type("Observaciones", "dolor cervical")
                .Toggle("Bloqueo de nervio").Tap(AppResources.SeleccionarMedico).Row("Patricia Vega Luna").Tap("Seleccionar").Tap("Aceptar");
            Assert.IsType<DiagnosticoPage>(p.Page);
            Assert.EndsWith("(sí)", Punto(p, 0).Text);

            // Only Aceptar on DiagnosticoPage saves. After reopening, point 0 must be set, point 7
            // unset, and the treatment page must restore each value.
            p.Tap("Aceptar");
            Assert.Equal(AppResources.GuardadoExito, p.Dialogs.Single().Message);
            p.Answer("OK").Row("Ana María López García");
            Assert.EndsWith("(sí)", Punto(p, 0).Text);
            Assert.EndsWith("(no)", Punto(p, 7).Text);
            p.Tap(Punto(p, 0).Number.ToString());
            Assert.EndsWith("(sí)", p.Find("10 ml").Text);
            // The entry text is split at ": " so that only the quoted value is compared.
            Assert.Equal("\"12\"", p.Find(Cantidad(p, 4)).Text.Split(": ")[1]);
            Assert.True(p.Shows("Observaciones: \"dolor cervical\""));
            Assert.True(p.Shows("Bloqueo de nervio: sí"));
            Assert.True(p.Shows("Patricia Vega Luna"));
        }

        [Fact]
        public void J39_CantidadNoEnteraSinMedicoYCancelarPreguntan()
        {
            using var t = Medico();
            // A non-integer amount such as 7.5 raises the integer-only alert, and the entry is
            // emptied.
            var p = Diagnostico(t).Tap(Punto(t.Phone, 0).Number.ToString()).Type(Cantidad(t.Phone, 4), "7.5");
            Assert.Equal(AppResources.SoloSePermitenNumeroEnteros, p.Dialogs.Single().Message);
            p.Answer("OK");
            Assert.EndsWith(": \"\"", p.Find(Cantidad(p, 4)).Text);

            // Accepting without a doctor is refused. Each Cancelar asks for confirmation: "No"
            // keeps the page, and "Sí" leaves one page, first the treatment and then the
            // diagnosis.
            p.Tap("Aceptar");
            Assert.Equal(AppResources.SeleccionarMedico, p.Dialogs.Single().Message);
            p.Answer("Ok").Tap("Cancelar");
            Assert.Equal(AppResources.ConfirmarSalir, p.Dialogs.Single().Message);
            p.Answer("No");
            Assert.IsType<TratamientoPage>(p.Page);
            p.Tap("Cancelar").Answer(AppResources.Si);
            Assert.IsType<DiagnosticoPage>(p.Page);
            p.Tap("Cancelar").Answer(AppResources.Si);
            Assert.IsType<SedeClientePage>(p.Page);
        }

        [Fact]
        public void J40_ElMedicoOtroConSuNombreLlegaAlTratamiento()
        {
            using var t = Medico();
            var p = Diagnostico(t).Tap(Punto(t.Phone, 0).Number.ToString()).Tap(AppResources.SeleccionarMedico);
            Assert.IsType<BusquedaMedicosPage>(p.Page);
            Assert.True(p.Shows("Carlos Ramírez Soto") && p.Shows("Patricia Vega Luna"));

            // Seleccionar with no doctor chosen is refused. Choosing "Otro" also requires a typed
            // name, which then appears as the doctor button on the treatment page.
            p.Tap("Seleccionar");
            Assert.Equal(AppResources.SeleccionarMedico, p.Dialogs.Single().Message);
            p.Answer("Ok").Row("Otro").Tap("Seleccionar");
            Assert.Equal(AppResources.EspecificarNombreMedico, p.Dialogs.Single().Message);
            p.Answer("Ok").Type("Otro", "Dra. Elena Ruiz").Tap("Seleccionar");
            Assert.IsType<TratamientoPage>(p.Page);
            Assert.True(p.Shows("[botón] Dra. Elena Ruiz"));
        }

        [Fact]
        public void J41_VerPerfilMuestraLasRespuestasDelPacienteSinEditarlas()
        {
            using var t = Medico();
            // The profile opens read-only: answers are shown, the save button is absent, and on an
            // option page any toggle attempt makes the phone throw.
            var p = Diagnostico(t).Tap("Ver perfil");
            Assert.IsType<PreguntasSocioPage>(p.Page);
            Assert.True(p.Shows("Ocupación: \"Contadora\"") && p.Shows("Artritis") && p.Shows("Dolor en la rodilla derecha al caminar"));
            Assert.False(p.Shows(AppResources.GuardarCambios));

            p.Row("¿Padece alguna enfermedad crónica?");
            Assert.IsType<PreguntaOpcionesPage>(p.Page);
            Assert.True(p.Shows("[botón] Artritis (sí)"));
            Assert.Throws<PhoneException>(() => p.Toggle("Diabetes"));
        }

        [Fact]
        public void J41_SinAccesoDeLaOrganizacionActualElPerfilNoSeAbre()
        {
            using var t = Medico();
            // Switching to the second organization before opening the patient makes Ver perfil end
            // in an Error dialog, and the diagnosis page stays open.
            t.Phone.Tap("Clínica del Dolor Guadalajara").Row("Fundación Movimiento Sano").Back();
            var p = Diagnostico(t).Tap("Ver perfil");
            Assert.Equal("Error", p.Dialogs.Single().Title);
            p.Answer("OK");
            Assert.IsType<DiagnosticoPage>(p.Page);
        }

        [Fact]
        public void J42_LosSeguimientosDelPacienteSeAbrenSoloLectura()
        {
            // The setup action given to Telefono answers the patient's knee note through the
            // models directly, blocking on each task. It then logs in the doctor and sets both
            // registration flags.
            using var t = new Telefono(() =>
            {
                // Ana answers the note of her knee follow-up, then the doctor logs in.
                new LoginModel().AutenticarUsuarioAsync(Servidor.Paciente, Servidor.PacientePassword, false).Wait();
                var seguimientos = new SeguimientosModel();
                var rodilla = seguimientos.GetAsync().Result.Result.Single(c => c.Nombre == "Seguimiento de dolor de rodilla");
                // The note is the item with IdChartItem 1 of the knee follow-up. Its answer is
                // posted as a JSON body whose Text field holds the reply.
                var nota = seguimientos.GetAsync(rodilla.IdChartEnty).Result.Result.First(i => i.IdChartItem == 1);
                Assert.False(seguimientos.PostAsync(nota.IdChartEntryItem, "{\"Text\":\"Mejor que ayer\"}").Result.Error);
                new LoginModel().AutenticarUsuarioAsync(Servidor.Medico, Servidor.MedicoPassword, false).Wait();
                Settings.Registrado = Settings.Confirmado = true;
            });
            var p = Diagnostico(t).Tap("Ver seguimientos");
            Assert.IsType<SeguimientosOrganizacion>(p.Page);
            // Exactly two follow-up rows must be listed, with the knee one first.
            var filas = p.Items.Where(i => i.Kind == "fila").Select(i => i.Text).ToList();
            Assert.Equal(2, filas.Count);
            Assert.StartsWith("Seguimiento de dolor de rodilla", filas[0]);

            // The answered question shows the patient's reply with no save button, and typing into
            // it makes the phone throw.
            p.Row("Seguimiento de dolor de rodilla").Row("¿Cómo se sintió hoy?");
            Assert.True(p.Shows("Mejor que ayer"));
            Assert.False(p.Shows(AppResources.GuardarMin));
            Assert.Throws<PhoneException>(() => p.Type("Mejor que ayer", "otra cosa"));
        }
    }
}
