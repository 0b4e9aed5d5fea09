/*
 * A venue in detail, with the name of its event, decimal coordinates and its sessions. Sesiones
 * starts as an empty list, so enumerating it before the server fills it yields nothing instead of
 * failing.
 */
using System.Collections.Generic;

namespace FenviVia.Entities
{
    public class SedeDetail
    {
        public long IdSede { get; set; }
        public long IdEvento { get; set; }
        public string Nombre { get; set; }
        public string NombreEvento { get; set; }
        public string Descripcion { get; set; }
        public string Direccion { get; set; }
        public string Fecha { get; set; }
        public string FechaHoraInicio { get; set; }
        public decimal Latitud { get; set; }
        public decimal Longitud { get; set; }
        public bool Asistira { get; set; }
        public IEnumerable<Sesiones> Sesiones { get; set; } = new List<Sesiones>();
    }
}
