/*
 * A data record of a rating's detail text, with its event id, name, photo and date.
 */
using System;
namespace FenviVia.Entities
{
    public class CalificacionData
    {
        public string Detalle { get; set; }
        public long IdEvento { get; set; }
        public string Nombre { get; set; }
        public string Foto { get; set; }
        public DateTime Fecha { get; set; }
    }
}
