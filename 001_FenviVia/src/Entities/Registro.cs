/*
 * A photo, a name and a status text, held with no logic.
 */
namespace FenviVia.Entities
{
    public class Registro
    {
        public string Foto { get; set; }
        public string Nombre { get; set; }
        public string Estado { get; set; }
    }
}
