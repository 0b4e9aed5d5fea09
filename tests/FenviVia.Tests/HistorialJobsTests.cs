/*
 * Drives each section of the Historial tab through the phone, then saves and reopens it to check
 * that the entered values are shown again. Historial logs in, dismisses the start-up dialogs and
 * switches to the tab. Abrir opens one section row from there. GuardarYReabrir is the shared round
 * trip: it saves, confirms the success alert, returns to the tab list and opens the section again.
 * Muestra then asserts on the screen text. Settings is shared state, which the error test changes
 * by replacing the token before saving.
 */
using System.Linq;
using FenviVia.Entities;
using FenviVia.Resources;
using FenviVia.Views.HistorialClinico;
using Xunit;

namespace FenviVia.Tests
{
    /// <summary>
    /// J17-J24: each section of the Historial tab, from the start, against the server stand-in.
    /// In these pages a switch sits left of its caption, so the screen names it after the caption
    /// before it: switches are addressed by their number on the screen.
    /// </summary>
    public class HistorialJobsTests
    {
        /// <summary>
        /// Answers "No" until no dialog is left, so any number of start-up prompts, including none,
        /// is cleared before the tab switch.
        /// </summary>
        static Telefono Historial(string usuario = Servidor.Paciente, string password = Servidor.PacientePassword)
        {
            var t = Telefono.Ingresado(usuario, password);
            while (t.Phone.Dialogs.Count > 0) t.Phone.Answer("No");   // the start-up prompts (J12)
            t.Phone.TabTo("Historial");
            return t;
        }

        /// <summary>
        /// Opens one section of the Historial list by its row caption, logged in as the default
        /// patient.
        /// </summary>
        static Telefono Abrir(string seccion)
        {
            var t = Historial();
            t.Phone.Row(seccion);
            return t;
        }

        /// <summary>Saves, closes the page on the success alert and opens the section again.</summary>
        static void GuardarYReabrir(Telefono t, string seccion)
        {
            t.Phone.Tap("Guardar");
            // Single() fails the test when the save raises no dialog or more than one, not only
            // when the message differs.
            Assert.Equal(AppResources.GuardadoExito, t.Phone.Dialogs.Single().Message);
            t.Phone.Answer("OK");
            // Answering OK must return to HistorialClinicoPage; otherwise the Row call that
            // follows would look for the section caption on the wrong page.
            Assert.IsType<HistorialClinicoPage>(t.Phone.Page);
            t.Phone.Row(seccion);
        }

        /// <summary>
        /// The failure message carries the whole screen dump, so a mismatch shows what was actually
        /// rendered.
        /// </summary>
        static void Muestra(Telefono t, params string[] textos)
        {
            foreach (var texto in textos) Assert.True(t.Phone.Shows(texto), texto + "\n" + t.Phone.Screen);
        }

        [Fact]
        public void LaListaSigueLosPermisosDelServidor()
        {
            // The section list follows what the server allows each user. The trailing newline in
            // the adult row makes the match exact, so it cannot also match the row that ends in
            // "(niños)".
            using (var t = Historial("luis.hernandez@fenvivia.example", "Paciente123"))   // hombre adulto
            {
                Muestra(t, "[fila] Antecedentes no patológicos\n", "[fila] Medicamentos y alergias", "[fila] Cuestionario COVID-19");
                Assert.False(t.Phone.Shows("(niños)") || t.Phone.Shows("ginecoobstétricos"));
            }
            using (var t = Historial("paciente.1@fenvivia.example", "Sofia2015Dep"))      // niña
            {
                Muestra(t, "[fila] Antecedentes no patológicos (niños)", "[fila] Antecedentes ginecoobstétricos");
                Assert.False(t.Phone.Shows("[fila] Antecedentes no patológicos\n"));
            }
        }

        [Fact]
        public void J17_AntecedentesHeredofamiliares()
        {
            using var t = Abrir("Antecedentes heredofamiliares");
            // Numbers are positions on the current screen, so adding or removing a field above
            // them shifts every later number used in these tests.
            t.Phone.Toggle("3").Pick("7", "Madre").Tap("8");   // Cáncer: una madre, causa de fallecimiento
            GuardarYReabrir(t, "Antecedentes heredofamiliares");
            // After reopening, the tapped button must read as set, which the screen marks with
            // "(sí)".
            Muestra(t, "[selector] Parentesco: Madre", "[botón] SI (sí)");
        }

        [Fact]
        public void J18_AntecedentesPatologicosConComprobante()
        {
            using var t = Abrir("Antecedentes patológicos");
            // Pick and Type accept either a screen number or the caption before the field; "8"
            // here is a date picker chosen by position.
            t.Phone.Toggle("3").Type("¿Dónde? (área)", "Mama").Pick("8", "2019-03-01");   // Cáncer
            t.Phone.Toggle("16").Type("¿Cuándo?", "2015");                                // Hipertensión
            t.Phone.Toggle("66").Toggle("68").Toggle("70").Pick("73", "2020-07-15");      // COVID-19, confirmada, fecha
            // Hook supplies the file that the photo request will receive. Tapping "Tomar foto"
            // asks for a source, and choosing Galeria uses that file.
            t.Phone.Hook("photo", Foto()).Tap("Tomar foto").Answer(AppResources.Galeria);
            t.Phone.Type("Otros antecedentes", "Asma leve");
            GuardarYReabrir(t, "Antecedentes patológicos");
            // After saving, entries appear quoted, picked dates appear bare, and the image is
            // shown as a URL on the local server rather than as a local file.
            Muestra(t, "¿Dónde? (área): \"Mama\"", "¿Cuándo?: 2019-03-01", "¿Cuándo?: \"2015\"", "Fecha: 2020-07-15",
                "[imagen] http://127.0.0.1", "Otros antecedentes: \"Asma leve\"");
        }

        [Fact]
        public void J19_AntecedentesNoPatologicosDeAdulto()
        {
            using var t = Abrir("Antecedentes no patológicos");
            t.Phone.Toggle("3").Pick("Fecha esperada", "2027-03-01");   // ¿Está embarazada?
            t.Phone.Toggle("7").Type("Frecuencia", "5 al día");         // ¿Fuma?
            t.Phone.Type("Escolaridad", "Licenciatura");
            GuardarYReabrir(t, "Antecedentes no patológicos");
            Muestra(t, "Fecha esperada: 2027-03-01", "Frecuencia: \"5 al día\"", "Escolaridad: \"Licenciatura\"");
        }

        [Fact]
        public void J20_AntecedentesNoPatologicosDeNinos()
        {
            // This section only appears for the second user, so the test logs in as that user
            // instead of going through Abrir.
            using var t = Historial("paciente.1@fenvivia.example", "Sofia2015Dep");
            t.Phone.Row("Antecedentes no patológicos (niños)");
            t.Phone.Type("Número de embarazo", "2").Type("Tipo de parto", "Cesárea").Tap("24");   // ¿Se usaron fórceps?
            GuardarYReabrir(t, "Antecedentes no patológicos (niños)");
            Muestra(t, "Número de embarazo: \"2\"", "Tipo de parto: \"Cesárea\"", "24. [botón] Sí (sí)");
        }

        [Fact]
        public void J21_AntecedentesGinecoobstetricos()
        {
            using var t = Abrir("Antecedentes ginecoobstétricos");
            t.Phone.Toggle("3").Type("Periodicidad", "28 días").Type("Número de embarazos", "2");   // Ciclos menstruales
            GuardarYReabrir(t, "Antecedentes ginecoobstétricos");
            Muestra(t, "Periodicidad: \"28 días\"", "Número de embarazos: \"2\"");
        }

        [Fact]
        public void J22_MedicamentosYAlergias()
        {
            using var t = Abrir("Medicamentos y alergias");
            // The saved medication must be on screen before editing, so the absence check at the
            // end proves that its deletion was stored.
            Muestra(t, "Nombre: \"Paracetamol\"");
            t.Phone.Tap("5").Type("13", "Losartán").Type("14", "50 mg").Menu("6", "Eliminar");   // uno nuevo, el guardado fuera
            t.Phone.Toggle("12").Pick("Tipo de alergia", "Fármaco").Type("17", "Penicilina").Pick("Severidad", "Severa");
            GuardarYReabrir(t, "Medicamentos y alergias");
            Muestra(t, "Nombre: \"Losartán\"", "Dosis: \"50 mg\"", "Tipo de alergia: Fármaco", "Nombre: \"Penicilina\"", "Severidad: Severa");
            Assert.False(t.Phone.Shows("Paracetamol"));
        }

        [Fact]
        public void J23_CartillaDeVacunacion()
        {
            using var t = Abrir("Cartilla de vacunación");
            t.Phone.Toggle("3").Pick("6", "1988-05-01");               // BCG
            t.Phone.Toggle("7").Toggle("9").Pick("12", "1988-06-01");  // Hepatitis B, primera dosis
            t.Phone.Toggle("31").Type("¿Cuál?", "Fiebre amarilla").Pick("36", "2010-02-03");   // Otras vacunas
            GuardarYReabrir(t, "Cartilla de vacunación");
            // The date pickers are matched with their screen number in front, since several of
            // them share the caption "Fecha".
            Muestra(t, "6. [fecha] Fecha: 1988-05-01", "12. [fecha] Fecha: 1988-06-01", "¿Cuál?: \"Fiebre amarilla\"", "Fecha: 2010-02-03");
        }

        [Fact]
        public void J24_CuestionarioCovidConComprobante()
        {
            using var t = Abrir("Cuestionario COVID-19");
            t.Phone.Toggle("3").Pick("Tipo de prueba", "PCR").Tap("8").Tap("10").Pick("16", "2020-08-10");   // positivo, hospitalizada
            // Follows the same flow as J18 but chooses the camera as the source.
            t.Phone.Hook("photo", Foto()).Tap("Tomar foto").Answer(AppResources.Camara);
            Muestra(t, "[imagen] imagen");   // the preview, before saving
            t.Phone.Toggle("21").Pick("26", "2020-07-20").Pick("27", "2020-08-05");   // sospecha: inicio y fin
            t.Phone.Tap("35").Type("37", "José López");                               // familiar fallecido
            GuardarYReabrir(t, "Cuestionario COVID-19");
            Muestra(t, "Tipo de prueba: PCR", "8. [botón] Positivo (sí)", "10. [botón] Sí (sí)", "Fecha de la prueba: 2020-08-10",
                "[imagen] http://127.0.0.1", "26. [fecha] Fin: 2020-07-20", "27. [fecha] 2020-08-05", "\"José López\"");
        }

        [Fact]
        public void UnErrorDelServidorSeMuestraYLaSeccionQuedaAbierta()
        {
            using var t = Abrir("Antecedentes ginecoobstétricos");
            t.Phone.Invoke(() => Settings.Token = "caducado");   // the server no longer knows the session
            t.Phone.Tap("Guardar");
            // The save fails with the changed token. The test expects a single "Error" dialog, and
            // after OK the section page must stay open instead of returning to the list.
            Assert.Equal(("Error", AppResources.GuardadoError), t.Phone.Dialogs.Select(d => (d.Title, d.Message)).Single());
            t.Phone.Answer("OK");
            Assert.IsType<AntecedentesGinecoobstetricosPage>(t.Phone.Page);
        }

        /// <summary>
        /// Writes a few fixed bytes to one fixed temp path, overwriting it on each call, and
        /// returns the path for Hook to pass to the photo request.
        /// </summary>
        static string Foto()
        {
            var ruta = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "fenvivia-comprobante.png");
            System.IO.File.WriteAllBytes(ruta, new byte[] { 0x89, 0x50, 0x4E, 0x47, 1, 2, 3 });
            return ruta;
        }
    }
}
