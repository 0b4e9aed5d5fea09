/*
 * Holds birth and early-development details as plain auto-properties. The class has no change
 * notification and no patient id. Counts and scores use nullable ints, so null (not recorded) is
 * kept distinct from 0. Most other values are free text.
 */
namespace FenviVia.Entities.HistorialClinico
{
    public class AntecedentesNoPatologicosNinos
    {
        public int? NumeroEmbarazo { get; set; }
        public int? SemanasEmbarazoParto { get; set; }
        public string ComplicacionesEmbarazo { get; set; }
        public string EnfermedadesMaternasDuranteEmbarazo { get; set; }
        public string ConsumoMedicamentosDuranteEmbarazo { get; set; }
        public string PesoTallaNacer { get; set; }
        /// <summary>
        /// Nullable, and no range is enforced, so any integer or null is accepted.
        /// </summary>
        public int? Apgar { get; set; }
        public string CondicionesNacer { get; set; }
        public string TipoParto { get; set; }
        public string LugarAtencion { get; set; }
        public bool UsoForceps { get; set; }
        public bool AnesteciaParto { get; set; }

        public bool AlimentacionLecheMaterna { get; set; }
        public bool Ablactacion { get; set; }
        public string Destete { get; set; }
        public string Denticion { get; set; }
        public string EvolucionPsicomotriz { get; set; }
        public string InicioMarcha { get; set; }
        public string InicioHabla { get; set; }
        public string ControlEsfinteres { get; set; }
        public string AprovechamientoEscolar { get; set; }
        public string Interaccion { get; set; }
    }
}
