/*
 * A notification with an optional picture and PDF. HasImagen1 and HasAdjunto1 are true only for a
 * non-blank address, so an address of only whitespace counts as absent. PageToOpen and Parameters
 * are kept as plain strings.
 */
namespace FenviVia.Entities
{
    public class Notificacion
    {
        public long IdNotificacion { get; set; }
        public long IdEvento { get; set; }
        public string Titulo { get; set; }
        public string Descripcion { get; set; }
        public string FechaString { get; set; }
        public string Imagen { get; set; }
        public string Pdf { get; set; }
        public bool HasImagen1 => !string.IsNullOrWhiteSpace(Imagen);
        public bool HasAdjunto1 => !string.IsNullOrWhiteSpace(Pdf);
        public string PageToOpen { get; set; }
        public string Parameters { get; set; }
    }
}
