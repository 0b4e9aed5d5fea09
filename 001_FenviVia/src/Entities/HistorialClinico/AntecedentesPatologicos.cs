/*
 * Holds a patient's pathological history as one flat record. Most conditions pair a bool flag with
 * free-text Cuando, Estado or Json strings, and a few carry dates, URLs or photo bytes. Seventeen
 * of the flags are backed by private fields and raise PropertyChanged through OnPropertyChanged on
 * each set, so a bound listener can react when they flip. Every other property is a plain
 * auto-property that raises nothing, and HasImage1 and HasImage2 are derived on read and kept out
 * of JSON.
 */
using System;

namespace FenviVia.Entities.HistorialClinico
{
    /// <summary>
    /// Only the properties with explicit backing fields notify, so setting a detail such as
    /// Sarampion or AlzheimerCuando changes the value silently.
    /// </summary>
    public class AntecedentesPatologicos : System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// IdPaciente is set by the caller, and nothing here checks its value.
        /// </summary>
        public long IdPaciente { get; set; }
        public bool Cancer { get; set; }
        /// <summary>
        /// The Json-suffixed strings are stored and serialized as opaque text, and nothing in this
        /// class parses or checks them.
        /// </summary>
        public string CancerJson { get; set; }
        public bool Cardiopatia { get; set; }
        /// <summary>
        /// Cuando and Estado values are free-form strings rather than DateTime?, so no date format
        /// is enforced here.
        /// </summary>
        public string CardiopatiaCuando { get; set; }
        public string CardiopatiaEstado { get; set; }
        public bool Diabetes { get; set; }
        public string DiabetesCuando { get; set; }
        public string DiabetesEstado { get; set; }
        public bool Obesidad { get; set; }
        public string ObesidadCuando { get; set; }
        public string ObesidadEstado { get; set; }
        public bool Hipertension { get; set; }
        public string HipertensionCuando { get; set; }
        public string HipertensionEstado { get; set; }
        public bool AlteracionSanguinea { get; set; }
        public bool InfeccionPiel { get; set; }
        public bool VIHSIDA { get; set; }
        public string VIHSIDACuando { get; set; }
        public bool Hepatitis { get; set; }
        public string HepatitisCuando { get; set; }
        public bool Epilepsia { get; set; }
        public string EpilepsiaCuando { get; set; }
        /// <summary>
        /// The setter raises PropertyChanged on every assignment, even when the value is unchanged,
        /// because it never compares against the old value.
        /// </summary>
        public bool EnfermedadesExantematicas { get => enfermedadesExantematicas;
        set 
        { 
            enfermedadesExantematicas = value;
            OnPropertyChanged(nameof(EnfermedadesExantematicas));
        } 
        }
        /// <summary>
        /// Sub-conditions under a group flag are independent plain properties, so clearing the
        /// group flag leaves them set.
        /// </summary>
        public bool Sarampion { get; set; }
        public string SarampionCuando { get; set; }
        public bool Varicela { get; set; }
        public string VaricelaCuando { get; set; }
        public bool Rubeola { get; set; }
        public string RubeolaCuando { get; set; }
        public bool Tuberculosis { get; set; }
        public string TuberculosisCuando { get; set; }
        public bool Tosferina { get; set; }
        public string TosferinaCuando { get; set; }
        public bool Escarlatina { get; set; }
        public string EscarlatinaCuando { get; set; }
        public bool DesarrolloPsicomotorNormal { get; set; }
        public bool Amigdalas { get; set; }
        public string AmigdalasCuando { get; set; }
        public bool ParasitosisIntestinal { get; set; }
        public string ParasitosisIntestinalCuando { get; set; }
        public bool Convulsiones { get; set; }
        public string ConvulsionesCuando { get; set; }
        public bool Urosepsis { get; set; }
        public string UrosepsisCuando { get; set; }
        public bool Dislipidemia { get; set; }
        public string DislipidemiaCuando { get; set; }
        public bool Artritis { get; set; }
        public string ArtritisCuando { get; set; }
        public bool EnfermedadesOculares { get; set; }
        public string EnfermedadesOcularesCuando { get; set; }
        public bool Tiroides { get; set; }
        public string TiroidesCuando { get; set; }
        public bool Neuropatias { get; set; }
        public string NeuropatiasCuando { get; set; }
        public bool Nefropatia { get; set; }
        public string NefropatiaCuando { get; set; }
        public bool Autoinmune { get; set; }
        public string AutoinmuneJson { get; set; }
        /// <summary>
        /// TransfusionesSanguineas notifies, while its companion ReaccionAdversaTransfusion does
        /// not.
        /// </summary>
        public bool TransfusionesSanguineas { get => transfusionesSanguineas;
        set 
        { 
            transfusionesSanguineas = value;
            OnPropertyChanged(nameof(TransfusionesSanguineas));
        } 
        }
        public bool ReaccionAdversaTransfusion { get; set; }
        public bool Respiratorias { get => respiratorias; 
        set 
        { 
            respiratorias = value;
            OnPropertyChanged(nameof(Respiratorias));
        } 
        }
        public bool Influenza { get; set; }
        public string InfluenzaCuando { get; set; }
        public bool SARS { get; set; }
        public string SARSCuando { get; set; }
        public bool AH1N1 { get; set; }
        public string AH1N1Cuando { get; set; }
        /// <summary>
        /// Covid19 and its three follow-up flags (ConfirmadaPrueba, Sospecha and PruebaAnticuerpos)
        /// each notify on their own, and setting Covid19 to false does not clear them.
        /// </summary>
        public bool Covid19 { get => covid19; 
        set 
        { 
            covid19 = value;
            OnPropertyChanged(nameof(Covid19));
        } 
        }
        public bool Covid19ConfirmadaPrueba { get => covid19ConfirmadaPrueba; 
        set 
        {
            covid19ConfirmadaPrueba = value;
            OnPropertyChanged(nameof(Covid19ConfirmadaPrueba));
             
        } 
        }
        /// <summary>
        /// A null date means no test date was given, and the nullable type lets JSON carry that
        /// absence as null.
        /// </summary>
        public DateTime? Covid19FechaPrueba { get; set; }
        public string Covid19UrlComprobantePrueba { get; set; }
        public bool Covid19Sospecha { get => covid19Sospecha; 
        set 
        { 
            covid19Sospecha = value;
            OnPropertyChanged(nameof(Covid19Sospecha));
        } 
        }
        /// <summary>
        /// The start and end of the suspected period are stored separately, and nothing checks that
        /// the end falls after the start.
        /// </summary>
        public DateTime? Covid19FechaSospecha { get; set; }
        public DateTime? Covid19FechaSospechaFin { get; set; }
        public bool Covid19PruebaAnticuerpos { get => covid19PruebaAnticuerpos; 
        set 
        {
            covid19PruebaAnticuerpos = value;
            OnPropertyChanged(nameof(Covid19PruebaAnticuerpos));
            
        } 
        }
        public DateTime? Covid19FechaPruebaAnticuerpos { get; set; }
        public string Covid19UrlComprobantePruebaAnticuerpos { get; set; }
        public bool Covid19Asintomatico { get; set; }
        public bool Asma { get; set; }
        public string AsmaCuando { get; set; }
        /// <summary>
        /// OtrosAntecedentes is a single free-text string with no length or format rule here.
        /// </summary>
        public string OtrosAntecedentes { get; set; } 
        /// <summary>
        /// Photo bytes sit beside the URL of the same proof. Newtonsoft.Json writes a byte[] as a
        /// base64 string, so a set photo enlarges the serialized record.
        /// </summary>
        public byte[] FotoCovid19UrlComprobantePrueba { get; set; }
        public byte[] FotoCovid19UrlComprobantePruebaAnticuerpos { get; set; }
        public bool Neurologicas { get => neurologicas; 
        set 
        { 
            neurologicas = value;
            OnPropertyChanged(nameof(Neurologicas));
        } 
        }
        public bool Alzheimer { get; set; }
        public string AlzheimerCuando { get; set; }
        public string AlzheimerEstado { get; set; }
        public bool Demencia { get; set; }
        public string DemenciaCuando { get; set; }
        public string DemenciaEstado { get; set; }
        public bool Parkinson { get; set; }
        public string ParkinsonCuando { get; set; }
        public string ParkinsonEtapa { get; set; }
        public bool NeurologicaOtro { get; set; }
        public string NeurologicaOtroJson { get; set; }
        public bool ExantemaSubito { get; set; }
        public string ExantemaSubitoCuando { get; set; }
        public bool EritemaInfeccioso { get; set; }
        public string EritemaInfecciosoCuando { get; set; }
        /// <summary>
        /// Quirurgicos and Traumaticos notify, but their Json detail strings do not.
        /// </summary>
        public bool Quirurgicos { get => quirurgicos; 
        set 
        { 
            quirurgicos = value;
            OnPropertyChanged(nameof(Quirurgicos));
        } 
        }
        public string QuirurgicosJson { get; set; }
        public bool Traumaticos { get => traumaticos; 
        set 
        { 
            traumaticos = value;
            OnPropertyChanged(nameof(Traumaticos));
        } 
        }
        public string TraumaticosJson { get; set; }
        public bool Andrologicos { get => andrologicos; 
        set 
        { 
            andrologicos = value;
            OnPropertyChanged(nameof(Andrologicos));
        } 
        }
        public bool Circuncision { get; set; }
        public bool Criptorquidia { get; set; }
        public bool TranstornosMiccion { get; set; }
        /// <summary>
        /// RevisionProstatica notifies, but its Fecha and Resultado strings that follow do not.
        /// </summary>
        public bool RevisionProstatica { get => revisionProstatica; 
        set 
        { 
            revisionProstatica = value;
            OnPropertyChanged(nameof(RevisionProstatica));
        } 
        }
        /// <summary>
        /// RevisionProstaticaFecha is a string, unlike SaludBucalUltimaVisita and
        /// SaludVisualUltimoExamen, which are DateTime?.
        /// </summary>
        public string RevisionProstaticaFecha { get; set; }
        public string RevisionProstaticaResultado { get; set; }
        public bool Neumopatias { get => neumopatias; 
        set 
        { 
            neumopatias = value;
            OnPropertyChanged(nameof(Neumopatias));
        } 
        }
        public bool Epoc { get; set; }
        public string EpocCuando { get; set; }
        public string EpocEstado { get; set; }
        public bool NeumopatiasOtro { get; set; }
        public string NeumopatiasOtroJson { get; set; }
        /// <summary>
        /// SaludBucal, Ortodoncia, SaludVisual and Lentes each notify separately, so Ortodoncia or
        /// Lentes can change without their parent flag changing.
        /// </summary>
        public bool SaludBucal { get => saludBucal; 
        set 
        { 
            saludBucal = value;
            OnPropertyChanged(nameof(SaludBucal));
        } 
        }
        public DateTime? SaludBucalUltimaVisita { get; set; }
        public bool Ortodoncia { get => ortodoncia; 
        set 
        { 
            ortodoncia = value;
            OnPropertyChanged(nameof(Ortodoncia));
        } 
        }
        public string OrtodonciaCuando { get; set; }
        public string OrtodonciaTiempo { get; set; }
        public bool SaludVisual { get => saludVisual; 
        set 
        { 
            saludVisual = value;
            OnPropertyChanged(nameof(SaludVisual));
        } 
        }
        public DateTime? SaludVisualUltimoExamen { get; set; }
        public bool Lentes { get => lentes; 
        set 
        { 
            lentes = value;
            OnPropertyChanged(nameof(Lentes));
        } 
        }
        public string LentesTipo { get; set; }
        public string LentesGraduacion { get; set; }
        public string SaludVisualDiagnostico { get; set; }

        /// <summary>
        /// JsonIgnore keeps this derived flag out of serialized JSON in both directions. HasImage1
        /// is true when photo bytes exist or the URL has a non-blank character: null bytes with a
        /// URL of "  " gives false, and null bytes with "a.jpg" gives true. Changing either input
        /// raises no PropertyChanged for it.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public bool HasImage1 => FotoCovid19UrlComprobantePrueba != null || !string.IsNullOrWhiteSpace(Covid19UrlComprobantePrueba);
        /// <summary>
        /// Uses the same rule as HasImage1, applied to the antibody test photo and URL.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public bool HasImage2 => FotoCovid19UrlComprobantePruebaAnticuerpos != null || !string.IsNullOrWhiteSpace(Covid19UrlComprobantePruebaAnticuerpos);
        /// <summary>
        /// Backing fields exist for the notifying properties only, and each is read and written
        /// solely through its property.
        /// </summary>
        private bool covid19;
        private bool covid19ConfirmadaPrueba;
        private bool covid19Sospecha;
        private bool covid19PruebaAnticuerpos;
        private bool respiratorias;
        private bool enfermedadesExantematicas;
        private bool transfusionesSanguineas;
        private bool neurologicas;
        private bool quirurgicos;
        private bool traumaticos;
        private bool andrologicos;
        private bool revisionProstatica;
        private bool neumopatias;
        private bool saludBucal;
        private bool ortodoncia;
        private bool saludVisual;
        private bool lentes;

        /// <summary>
        /// Raised only by OnPropertyChanged, and only from the seventeen notifying setters.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged with the given name, and the ?. call makes this a no-op when
        /// nobody has subscribed. The setters pass nameof explicitly, so CallerMemberName only
        /// fills in the name when a caller omits it. Being virtual, it lets a derived class add
        /// handling.
        /// </summary>
        [FenviVia.Annotations.NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName]string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
    }
}
