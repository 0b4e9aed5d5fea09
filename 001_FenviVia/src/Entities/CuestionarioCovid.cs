/*
 * Carries the answers of the COVID questionnaire and is serialized with Newtonsoft.Json. Prueba,
 * Resultado, Sospecha and ParienteFallecido raise PropertyChanged through OnPropertyChanged; every
 * other property raises nothing, so a bound view sees a later change to it only when it reads the
 * value again. HasImage1 is left out of the JSON and is true when either the in-memory photo bytes
 * or a non-blank proof address is present.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;

namespace FenviVia.Entities
{
    public class CuestionarioCovid : INotifyPropertyChanged
    {
        // The switches show and hide their details, so these notify.
        bool prueba, resultado, sospecha, parienteFallecido;

        public bool Prueba { get => prueba; set { prueba = value; OnPropertyChanged(); } }
        public string TipoPrueba { get; set; }
        public bool Resultado { get => resultado; set { resultado = value; OnPropertyChanged(); } }
        public DateTime FechaPrueba { get; set; }
        public bool Sospecha { get => sospecha; set { sospecha = value; OnPropertyChanged(); } }
        public DateTime FechaSospecha { get; set; }
        public DateTime FechaSospechaFin { get; set; }
        public bool Asintomatico { get; set; }
        public bool TrabajadorSalud { get; set; }
        public bool ContactoCasoConfirmado { get; set; }
        public bool ContactoCasoSospechoso { get; set; }
        public bool RequiereHospitalizacion { get; set; }
        public bool RequiereCamaTerapiaIntensiva { get; set; }
        public bool ParienteFallecido { get => parienteFallecido; set { parienteFallecido = value; OnPropertyChanged(); } }
        public string ParienteFallecidoNombres { get; set; }
        public string UrlComprobantePrueba { get; set; }
        public byte[] FotoCovid19UrlComprobantePrueba { get; set; }

        [JsonIgnore]
        public bool HasImage1 => FotoCovid19UrlComprobantePrueba != null || !string.IsNullOrWhiteSpace(UrlComprobantePrueba);

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills in the calling setter's name, for example "Prueba" from the
        /// Prueba setter, so bindings on that exact name refresh.
        /// </summary>
        void OnPropertyChanged([CallerMemberName] string propertyName = null) =>
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
}
