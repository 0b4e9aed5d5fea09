using System;
using Newtonsoft.Json;

namespace FenviVia.Entities
{
    public class CuestionarioCovid
    {
        public bool Prueba { get; set; }
        public string TipoPrueba { get; set; }
        public bool Resultado { get; set; }
        public DateTime FechaPrueba { get; set; }
        public bool Sospecha { get; set; }
        public DateTime FechaSospecha { get; set; }
        public DateTime FechaSospechaFin { get; set; }
        public bool Asintomatico { get; set; }
        public bool TrabajadorSalud { get; set; }
        public bool ContactoCasoConfirmado { get; set; }
        public bool ContactoCasoSospechoso { get; set; }
        public bool RequiereHospitalizacion { get; set; }
        public bool RequiereCamaTerapiaIntensiva { get; set; }
        public bool ParienteFallecido { get; set; }
        public string ParienteFallecidoNombres { get; set; }
        public string UrlComprobantePrueba { get; set; }
        public byte[] FotoCovid19UrlComprobantePrueba { get; set; }

        [JsonIgnore]
        public bool HasImage1 => !string.IsNullOrWhiteSpace(UrlComprobantePrueba);
    }
}
