/*
 * A wait time, a survey id and an event id, held with no logic.
 */
namespace FenviVia.Entities
{
    public class NotificationParameters
    {
        public int TiempoEspera { get; set; }
        public long IdEncuesta { get; set; }
        public long IdEvento { get; set; }
    }
}
