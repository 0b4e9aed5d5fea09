/*
 * Stores a patient's record keyed by IdPaciente as bools and free-text strings. Seven bools raise
 * PropertyChanged when set: Tabaquismo, Alcohol, DrogasRecreativas, ActividadSexual, Sueno,
 * TipoVivienda and Embarazada. Each of them is followed by plain auto-properties that do not
 * notify. The class does not link any flag to its details, so clearing a flag leaves the related
 * strings or date in place.
 */
using System;
using FenviVia.Annotations;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace FenviVia.Entities.HistorialClinico
{
    public class AntecedentesNoPatologicosAdultos : INotifyPropertyChanged
    {
        public long IdPaciente { get; set; }

        private bool tabaquismo;
        /// <summary>
        /// Notifies on every set. TabaquismoFrecuente and TabaquismoCuando stay as they are when
        /// this flag is cleared.
        /// </summary>
        public bool Tabaquismo
        {
            get => tabaquismo;
            set
            {
                tabaquismo = value;
                OnPropertyChanged();
            }
        }
        public string TabaquismoFrecuente { get; set; }
        public string TabaquismoCuando { get; set; }

        private bool alcohol;
        public bool Alcohol
        {
            get => alcohol;
            set
            {
                alcohol = value;
                OnPropertyChanged();
            }
        }
        public string AlcoholFrecuente { get; set; }

        private bool drogasRecreativas;
        public bool DrogasRecreativas
        {
            get => drogasRecreativas;
            set
            {
                drogasRecreativas = value;
                OnPropertyChanged();
            }
        }
        public string DrogasRecreativasFrecuente { get; set; }

        private bool actividadSexual;
        public bool ActividadSexual
        {
            get => actividadSexual;
            set
            {
                actividadSexual = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Everything from here to HabitosHigienicos is a plain auto-property with no notification.
        /// </summary>
        public string InicioActividadSexual { get; set; }
        public bool Anticonceptivos { get; set; }
        public bool Vasectomia { get; set; }
        public bool Promiscuidad { get; set; }
        public string Escolaridad { get; set; }
        public string Ocupacion { get; set; }
        public string HabitosViajes { get; set; }
        public string HabitosActividadFisica { get; set; }
        public string HabitosDieteticos { get; set; }
        public string HabitosHigienicos { get; set; }

        private bool sueno;
        public bool Sueno
        {
            get => sueno;
            set
            {
                sueno = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The average hours are strings, so "7", "7.5" or arbitrary text are all accepted
        /// unchecked.
        /// </summary>
        public string PromedioHorasEntreSemana { get; set; }
        public string PromedioHorasFinSemana { get; set; }

        private bool tipoVivienda;
        public bool TipoVivienda
        {
            get => tipoVivienda;
            set
            {
                tipoVivienda = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// These service and housing flags do not notify, unlike TipoVivienda just above.
        /// </summary>
        public bool ServicioAguaPotable { get; set; }
        public bool ServicioLuz { get; set; }
        public bool ServicioDrenaje { get; set; }
        public bool Hacinamiento { get; set; }
        public bool Fauna { get; set; }
        public bool FaunaNociva { get; set; }

        private bool embarazada;
        public bool Embarazada
        {
            get => embarazada;
            set
            {
                embarazada = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Null means no date has been recorded. It is not reset when Embarazada becomes false.
        /// </summary>
        public DateTime? FechaEsperada { get; set; }
        /// <summary>
        /// An independent bool. Nothing in this class keeps it in step with Embarazada.
        /// </summary>
        public bool IsEmbarazo { get; set; }

        /// <summary>
        /// Called by the seven notifying setters. CallerMemberName supplies each setter's property
        /// name.
        /// </summary>
        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
