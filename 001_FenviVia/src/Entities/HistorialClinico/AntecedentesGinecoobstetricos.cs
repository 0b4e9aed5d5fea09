/*
 * Holds one patient's record as a plain data object keyed by IdPaciente. Only CiclosMenstruales
 * and MetodosPlanificacionFamiliar raise PropertyChanged when set. Every other property is an
 * auto-property that changes without notice. Counts and a date are kept as free strings, so
 * nothing here parses, converts or range-checks them.
 */
using FenviVia.Annotations;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace FenviVia.Entities.HistorialClinico
{
    public class AntecedentesGinecoobstetricos : INotifyPropertyChanged
    {
        public long IdPaciente { get; set; }

        private bool ciclosMenstruales;
        /// <summary>
        /// Raises PropertyChanged on every assignment, even when the value is unchanged. The string
        /// fields that follow, such as Periodicidad and Duracion, raise nothing when they change.
        /// </summary>
        public bool CiclosMenstruales
        {
            get => ciclosMenstruales;
            set
            {
                ciclosMenstruales = value;
                OnPropertyChanged();
            }
        }
        public string Periodicidad { get; set; }
        public string Duracion { get; set; }
        public string EdadIniciaVidaSexualActiva { get; set; }
        public string NumeroParejasSexuales { get; set; }
        public string NumeroEmbarazos { get; set; }
        public string PartosVaginales { get; set; }
        public string Abortos { get; set; }
        /// <summary>
        /// Stored as a string rather than a DateTime, so no date validation or conversion happens
        /// in this class.
        /// </summary>
        public string FechaUltimoParto { get; set; }


        private bool metodosPlanificacionFamiliar;
        /// <summary>
        /// Follows the same pattern as CiclosMenstruales. The Tipo and Duracion strings below it do
        /// not notify.
        /// </summary>
        public bool MetodosPlanificacionFamiliar
        {
            get => metodosPlanificacionFamiliar;
            set
            {
                metodosPlanificacionFamiliar = value;
                OnPropertyChanged();
            }
        }
        public string MetodosPlanificacionFamiliarTipo { get; set; }
        public string MetodosPlanificacionFamiliarDuracion { get; set; }
        public string PruebasCitologiaCervicoVaginal { get; set; }
        public string Colposcopia { get; set; }
        public string Mastografia { get; set; }
        public string EmbarazosMultiples { get; set; }
        public string IsoinmunizacionMaternoFecal { get; set; }
        public string InsercionesAnormalesPlacenta { get; set; }
        public string Preeclampsia { get; set; }
        public string SangradosDuranteEmbarazo { get; set; }
        public string MuertesFecales { get; set; }
        public string HijosMalformacionesCongenitas { get; set; }

        /// <summary>
        /// CallerMemberName supplies the calling property's name. The ?. call does nothing when no
        /// handler is attached.
        /// </summary>
        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
