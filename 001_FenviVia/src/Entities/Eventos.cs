/*
 * One event in the list from EventosModel.GetListAsync, holding its start both as text and as a
 * DateTime.
 */
using System;

namespace FenviVia.Entities
{
    public class Eventos
    {
        public long IdEvento { get; set; }
        public string Nombre { get; set; }
        public string FechaInicio { get; set; }
        public string Foto1 { get; set; }
        public DateTime Inicio { get; set; }
    }
}
