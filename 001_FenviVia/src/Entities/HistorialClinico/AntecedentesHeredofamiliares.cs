/*
 * Keeps a patient's record as pairs, one bool flag and one companion string per condition, keyed
 * by IdPaciente. Neurologicas is the only property that raises PropertyChanged. Every other pair
 * is a plain auto-property. The class never parses the companion strings and never keeps them
 * consistent with their flags, so a false flag can sit beside a non-empty string. Any code that
 * fills or reads the strings decides their format.
 */
using FenviVia.Annotations;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace FenviVia.Entities.HistorialClinico
{
    public class AntecedentesHeredofamiliares : INotifyPropertyChanged
    {
        public long IdPaciente { get; set; }
        public bool Cancer { get; set; }
        /// <summary>
        /// First of the flag-plus-string pairs; every later condition repeats this shape. The
        /// string is only stored here, never checked for valid content.
        /// </summary>
        public string CancerJson { get; set; }
        public bool Cardiopatia { get; set; }
        public string CardiopatiaJson { get; set; }
        public bool Diabetes { get; set; }
        public string DiabetesJson { get; set; }
        public bool Obesidad { get; set; }
        public string ObesidadJson { get; set; }
        public bool Hipertension { get; set; }
        public string HipertensionJson { get; set; }
        public bool Autoinmune { get; set; }
        public string AutoinmuneJson { get; set; }
        public bool Alzheimer { get; set; }
        public string AlzheimerJson { get; set; }
        public bool Demencia { get; set; }
        public string DemenciaJson { get; set; }
        public bool Hemofilia { get; set; }
        public string HemofiliaJson { get; set; }
        public bool Suicidios { get; set; }
        public string SuicidiosJson { get; set; }
        public bool Osteoporosis { get; set; }
        public string OsteoporosisJson { get; set; }
        public bool Tuberculosis { get; set; }
        public string TuberculosisJson { get; set; }
        public bool Dislipidemia { get; set; }
        public string DislipidemiaJson { get; set; }
        public bool InsuficienciaRenal { get; set; }
        public string InsuficienciaRenalJson { get; set; }
        public bool EnfermedadesCerebrovasculares { get; set; }
        public string EnfermedadesCerebrovascularesJson { get; set; }
        public bool Tabaquismo { get; set; }
        public string TabaquismoJson { get; set; }
        public bool OtrasAdicciones { get; set; }
        public string OtrasAdiccionesJson { get; set; }
        public bool Alergias { get; set; }
        public string AlergiasJson { get; set; }
        public bool Tiroides { get; set; }
        public string TiroidesJson { get; set; }
        public bool Epilepsia { get; set; }
        public string EpilepsiaJson { get; set; }

        private bool neurologicas;
        /// <summary>
        /// The only notifying property in this class. The Parkinson and NeurologicasOtro pairs
        /// below raise nothing when set, even though they sit beside it.
        /// </summary>
        public bool Neurologicas
        {
            get => neurologicas;
            set
            {
                neurologicas = value;
                OnPropertyChanged();
            }
        }

        public bool Parkinson { get; set; }
        public string ParkinsonJson { get; set; }
        public bool NeurologicasOtro { get; set; }
        public string NeurologicasOtroJson { get; set; }
        public bool Neumopatias { get; set; }
        public string NeumopatiasJson { get; set; }

        /// <summary>
        /// CallerMemberName fills in the property name, so Neurologicas calls this with no
        /// argument. The ?. call skips the event when no handler is attached.
        /// </summary>
        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
