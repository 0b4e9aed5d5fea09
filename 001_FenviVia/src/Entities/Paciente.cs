/*
 * One patient row: both ids, the name, the photo, a search name and the age already formatted as
 * text.
 */
namespace FenviVia.Entities
{
    public class Paciente
    {
        public long IdPaciente { get; set; }
        public long IdUsuario { get; set; }
        public string Nombre { get; set; }
        public string Foto { get; set; }
        public string NombreBusqueda { get; set; }
        public string EdadString { get; set; }
    }
}
