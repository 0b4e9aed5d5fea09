/*
 * Pairs its own Id with an IdUsuario, plus a display name and a photo string.
 */
namespace FenviVia.Entities
{
    public class Socio
    {
        public long Id { get; set; }
		public long IdUsuario { get; set; }
        public string NombreCompleto { get; set; }
        public string Foto { get; set; }
    }
}
