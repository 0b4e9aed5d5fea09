/*
 * A venue of an event as listed in EventoDetail.Sedes. SedeViewModel also deserializes a single
 * one and copies its IdEvento into each session.
 */
using System;

namespace FenviVia.Entities
{
    public class Sedes
    {
        public long IdSede { get; set; }
        public long IdEvento { get; set; }
        public string Nombre { get; set; }
        public string Descripcion { get; set; }
        public string Direccion { get; set; }
        public string Fecha { get; set; }
        public decimal Latitud { get; set; }
        public decimal Longitud { get; set; }
        public DateTime Inicio { get; set; }
        public bool Asistira { get; set; }
    }
}
