/*
 * Three flags from InformacionRequeridaModel.GetAsync: profile, follow-up and COVID questionnaire
 * required.
 */
namespace FenviVia.Entities
{
    public class InformacionRequeridaPaciente
    {
        public bool RequeridoPerfil { get; set; }
        public bool RequeridoSeguimiento { get; set; }
        public bool RequeridoCuestionarioCovid { get; set; }
    }
}
