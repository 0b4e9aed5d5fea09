/*
 * Holds a patient's vaccination record, where each vaccine has a bool flag plus nullable dose
 * dates or Json strings. Six flags (HepatitisB, Pentavalente, Rotavirus, NeumococicaConjugada,
 * Influenza and SRP) use backing fields and raise PropertyChanged on each set through
 * OnPropertyChanged. The rest, including every dose date, are plain auto-properties. Two extra
 * influenza flags exist only in memory and are excluded from JSON.
 */
using System;

namespace FenviVia.Entities.HistorialClinico
{
    public class CartillaVacunas : System.ComponentModel.INotifyPropertyChanged
    {
        public long IdPaciente { get; set; }
        public bool BCG { get; set; }
        public DateTime? BCGFecha { get; set; }
        /// <summary>
        /// This setter notifies on every assignment, including re-setting the same value, and the
        /// dose dates below stay as they are when it turns false.
        /// </summary>
        public bool HepatitisB { get => hepatitisB;
        set 
        { 
            hepatitisB = value;
            OnPropertyChanged(nameof(HepatitisB));
        } 
        }
        /// <summary>
        /// Dose dates are independent and nullable, and nothing enforces that Segunda follows
        /// Primera or that a later dose needs an earlier one.
        /// </summary>
        public DateTime? HepatitisBPrimera { get; set; }
        public DateTime? HepatitisBSegunda { get; set; }
        public DateTime? HepatitisBTercera { get; set; }
        public bool Pentavalente { get => pentavalente;
        set 
        { 
            pentavalente = value;
            OnPropertyChanged(nameof(Pentavalente));
        } 
        }
        public DateTime? PentavalentePrimera { get; set; }
        public DateTime? PentavalenteSegunda { get; set; }
        public DateTime? PentavalenteTercera { get; set; }
        public DateTime? PentavalenteCuarta { get; set; }

        /// <summary>
        /// DPT and its single DPTRefuerzo date do not notify.
        /// </summary>
        public bool DPT { get; set; }

        public DateTime? DPTRefuerzo { get; set; }
        public bool Rotavirus { get => rotavirus;
        set 
        { 
            rotavirus = value;
            OnPropertyChanged(nameof(Rotavirus));
        } 
        }
        public DateTime? RotavirusPrimera { get; set; }
        public DateTime? RotavirusSegunda { get; set; }

        public DateTime? RotavirusTercera { get; set; }
        public bool NeumococicaConjugada { get => neumococicaConjugada;
        set 
        { 
            neumococicaConjugada = value;
            OnPropertyChanged(nameof(NeumococicaConjugada));
        } 
        }
        public DateTime? NeumococicaConjugadaPrimera { get; set; }
        public DateTime? NeumococicaConjugadaSegunda { get; set; }
        public DateTime? NeumococicaConjugadaTercera { get; set; }
        public bool Influenza { get => influenza;
        set 
        { 
            influenza = value;
            OnPropertyChanged(nameof(Influenza));
        } 
        }
        public DateTime? InfluenzaPrimera { get; set; }
        public DateTime? InfluenzaSegunda { get; set; }
        /// <summary>
        /// Annual and additional influenza doses are held as opaque strings that this class never
        /// parses.
        /// </summary>
        public string InfluenzaAnuealJson { get; set; }
        public string InfluenzaAdicionalesJson { get; set; }

        public bool SRP { get => sRP;
        set 
        { 
            sRP = value;
            OnPropertyChanged(nameof(SRP));
        } 
        }
        public DateTime? SRPPrimera { get; set; }
        public DateTime? SRPSegunda { get; set; }
        public DateTime? SRPAdulto { get; set; }
        public bool SABIN { get; set; }
        public string SABINJson { get; set; }
        public bool OtrasVacunas { get; set; }
        public string OtrasVacunasJson { get; set; }

        /// <summary>
        /// JsonIgnore keeps InfluenzaAnueal and InfluenzaAdicionales out of serialized JSON, so a
        /// freshly deserialized record leaves them at their default of false. Nothing here derives
        /// them from the Json strings.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public bool InfluenzaAnueal { get; set; }
        [Newtonsoft.Json.JsonIgnore]
        public bool InfluenzaAdicionales { get; set; }

        /// <summary>
        /// Backing fields for the six notifying properties.
        /// </summary>
        private bool hepatitisB;
        private bool pentavalente;
        private bool rotavirus;
        private bool neumococicaConjugada;
        private bool influenza;
        private bool sRP;

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged only when someone has subscribed. The setters pass nameof
        /// explicitly, so CallerMemberName only supplies the name when a caller leaves it out.
        /// </summary>
        [FenviVia.Annotations.NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName]string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
    }
}
