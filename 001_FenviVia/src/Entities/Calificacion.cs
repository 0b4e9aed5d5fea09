/*
 * A data record of an event id, an overall short score and free-text notes.
 */
namespace FenviVia.Entities
{
    public class Calificacion
    {
        public long IdEvento { get; set; }
        public short CalificacionGeneral { get; set; }
        public string Observaciones { get; set; }
    }
}
