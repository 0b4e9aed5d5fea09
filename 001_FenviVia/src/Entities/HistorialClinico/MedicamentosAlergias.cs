namespace FenviVia.Entities.HistorialClinico
{
    /// <summary>
    /// Medicamentos actuales y alergias del paciente.
    /// </summary>
    public class MedicamentosAlergias
    {
        public long IdPaciente { get; set; }
        public bool MedicamentosActuales { get; set; }
        /// <summary>
        /// Raw JSON string. Nothing ties it to the MedicamentosActuales flag.
        /// </summary>
        public string MedicamentosActualesJson { get; set; }
        public bool Alergias { get; set; }
        public string AlergiasJson { get; set; }
    }
}
