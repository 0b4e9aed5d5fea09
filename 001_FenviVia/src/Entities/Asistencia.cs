/*
 * A plain data record for one attendee: a user id, a code expiry time, a name, a photo and a
 * status string.
 */
using System;
namespace FenviVia.Entities
{
    public class Asistencia
    {
        public long UserId { get; set; }
        public DateTime FechaExpiraCodigo { get; set; }
        public string Nombre { get; set; }
        public string Foto { get; set; }
        public string Estado { get; set; }
    }
}
