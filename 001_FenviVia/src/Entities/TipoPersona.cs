/*
 * Role strings. "Expositor" is capitalized while the other two are lowercase, which matters in
 * case-sensitive comparisons.
 */
namespace FenviVia.Entities
{
    public class TipoPersona
    {
        public const string Expositor = "Expositor";
        public const string Paciente = "paciente";
        public const string Medico = "medico";
    }
}
