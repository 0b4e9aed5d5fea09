/*
 * A data record for one patient chart entry, with order, type, favourite and active flags and an
 * optional treating doctor.
 */
using System;
namespace FenviVia.Entities
{
    public class ChartEntry
    {
        public long IdChartEnty { get; set; }
        public long IdPaciente { get; set; }
        public string Nombre { get; set; }
        public DateTime Fecha { get; set; }
        public int Orden { get; set; }
        public bool Activo { get; set; }
        public int IdTipo { get; set; }
        public bool Favorito { get; set; }
        public int? IdMedicoTratante { get; set; }
        public string NombreMedico { get; set; }

        /// <summary>
        /// Uses the short date pattern of the neutral "es" culture, whatever culture the device
        /// has.
        /// </summary>
        public string FechaString { get => Fecha.ToString("d", new System.Globalization.CultureInfo("es")); }
    }

}
