/*
 * Holds one allergy entry and converts between the numeric codes it stores for allergy type,
 * clinical status and severity and the localized labels a view shows. Each of the three works the
 * same way: a JsonIgnore'd string property reads its code through a Get method that returns an
 * AppResources label, and its setter parses a label back through a GetId method that accepts a
 * Spanish or an English spelling. A matching List property supplies the labels in ascending code
 * order. Only the name and the three codes reach JSON, and the label setters and Nombre raise
 * PropertyChanged under the name "Serialize".
 */
using FenviVia.Annotations;
using FenviVia.Resources;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;

namespace FenviVia.Views.HistorialClinico
{
    public class AlergiaItem : INotifyPropertyChanged
    {
        private string nombre;

        /// <summary>
        /// Allergy type code; it is 0 after an unmatched label. Assigning it directly raises no
        /// change notification, unlike TipoAlergiaString.
        /// </summary>
        public int IdTipoAlergia { get; set; }

        public string Nombre
        {
            get => nombre;
            set
            {
                nombre = value;
                // Listeners receive "Serialize" as the changed property name, not "Nombre". Each
                // label setter below raises the same name.
                OnPropertyChanged("Serialize");
            }
        }

        public int IdEstadoClinico { get; set; }

        public int IdSeveridad { get; set; }

        [JsonIgnore]
        public string TipoAlergiaString
        {
            get
            {
                // Read on every access, so the label follows IdTipoAlergia even when the code is
                // set directly or by deserialization.
                return GetTipoAlergia(IdTipoAlergia);
            }
            set
            {
                // Example: "Food" or "Comida" stores 61, which the getter then reads back as
                // AppResources.TipoAlergiaComida. Any unmatched text, including null, stores 0,
                // which reads back as an empty string.
                IdTipoAlergia = GetIdTipoAlergia(value);
                OnPropertyChanged("Serialize");
            }
        }

        [JsonIgnore]
        public List<string> ListTipoAlergia
        {
            get
            {
                // A new list is built on every read, in the same order as codes 57 to 64. A caller
                // that changes it does not affect later reads.
                List<string> Response = new List<string>();
                Response.Add(AppResources.TipoAlergiaSustancia);
                Response.Add(AppResources.TipoAlergiaAnimal);
                Response.Add(AppResources.TipoAlergiaFarmaco);
                Response.Add(AppResources.TipoAlergiaAmbiente);
                Response.Add(AppResources.TipoAlergiaComida);
                Response.Add(AppResources.TipoAlergiaPlanta);
                Response.Add(AppResources.TipoAlergiaPolen);
                Response.Add(AppResources.TipoAlergiaPiel);
                return Response;
            }
        }

        private int GetIdTipoAlergia(string value)
        {
            // Matching is exact and case-sensitive. A label that differs from these literals in
            // any character, case or spacing falls to 0.
            switch (value)
            {
                case "Sustancia":
                case "Substance":
                    return 57;
                case "Animal":
                    return 58;
                case "Fármaco":
                case "Drug":
                    return 59;
                case "Ambiente":
                case "Environment":
                    return 60;
                case "Comida":
                case "Food":
                    return 61;
                case "Planta":
                case "Plant":
                    return 62;
                case "Polen":
                case "Pollen":
                    return 63;
                case "Piel":
                case "Skin":
                    return 64;
                default:
                    return 0;
            }
        }

        private string GetTipoAlergia(int value)
        {
            // Inverse of GetIdTipoAlergia for codes 57 to 64. Any other code, including 0, gives
            // an empty string.
            switch (value)
            {
                case 57:
                    return AppResources.TipoAlergiaSustancia;
                case 58:
                    return AppResources.TipoAlergiaAnimal;
                case 59:
                    return AppResources.TipoAlergiaFarmaco;
                case 60:
                    return AppResources.TipoAlergiaAmbiente;
                case 61:
                    return AppResources.TipoAlergiaComida;
                case 62:
                    return AppResources.TipoAlergiaPlanta;
                case 63:
                    return AppResources.TipoAlergiaPolen;
                case 64:
                    return AppResources.TipoAlergiaPiel;
                default:
                    return "";
            }
        }

        [JsonIgnore]
        public string EstadoClinicoString
        {
            get
            {
                return GetEstadoClinico(IdEstadoClinico);
            }
            set
            {
                // Example: "In doubt" or "En Duda" stores 67, which then reads back as
                // AppResources.EstadoClinicoEnDuda.
                IdEstadoClinico = GetIdEstadoClinico(value);
                OnPropertyChanged("Serialize");
            }
        }

        [JsonIgnore]
        public List<string> ListEstadoClinico
        {
            get
            {
                // The labels are listed in the same order as codes 66 to 72.
                List<string> Response = new List<string>();
                Response.Add(AppResources.EstadoClinicoConfirmada);
                Response.Add(AppResources.EstadoClinicoEnDuda);
                Response.Add(AppResources.EstadoClinicoErronea);
                Response.Add(AppResources.EstadoClinicoConfirmadaInactiva);
                Response.Add(AppResources.EstadoClinicoPendiente);
                Response.Add(AppResources.EstadoClinicoSupuesta);
                Response.Add(AppResources.EstadoClinicoSinConfirmar);
                return Response;
            }
        }

        private int GetIdEstadoClinico(string value)
        {
            // Multi-word labels must match their exact spacing and capitalization, such as
            // "Confirmada pero inactiva" or "In doubt". Otherwise the result is 0.
            switch (value)
            {
                case "Confirmada":
                case "Confirmed":
                    return 66;
                case "En Duda":
                case "In doubt":
                    return 67;
                case "Errónea":
                case "Erroneous":
                    return 68;
                case "Confirmada pero inactiva":
                case "Confirmed but inactive": 
                    return 69;
                case "Pendiente":
                case "Pending":
                    return 70;
                case "Supuesta":
                case "Supposed":
                    return 71;
                case "Sin Confirmar":
                case "Unconfirmed":
                    return 72;
                default:
                    return 0;
            }
        }

        private string GetEstadoClinico(int value)
        {
            // Inverse of GetIdEstadoClinico. Codes outside 66 to 72 give an empty string.
            switch (value)
            {
                case 66:
                    return AppResources.EstadoClinicoConfirmada;
                case 67:
                    return AppResources.EstadoClinicoEnDuda;
                case 68:
                    return AppResources.EstadoClinicoErronea;
                case 69:
                    return AppResources.EstadoClinicoConfirmadaInactiva;
                case 70:
                    return AppResources.EstadoClinicoPendiente;
                case 71:
                    return AppResources.EstadoClinicoSupuesta;
                case 72:
                    return AppResources.EstadoClinicoSinConfirmar;
                default:
                    return "";
            }
        }

        [JsonIgnore]
        public string SeveridadString
        {
            get
            {
                return GetSeveridad(IdSeveridad);
            }
            set
            {
                // Example: "Severe" or "Severa" stores 76. Unrecognized text stores 0, so
                // SeveridadString then reads as an empty string.
                IdSeveridad = GetIdSeveridad(value);
                OnPropertyChanged("Serialize");
            }
        }


        [JsonIgnore]
        public List<string> ListSeveridad
        {
            get
            {
                // The labels are listed in the same order as codes 74 to 77.
                List<string> Response = new List<string>();
                Response.Add(AppResources.SeveridadLigera);
                Response.Add(AppResources.SeveridadModerada);
                Response.Add(AppResources.SeveridadSevera);
                Response.Add(AppResources.SeveridadDesconocida);
                return Response;
            }
        }

        private int GetIdSeveridad(string value)
        {
            // The same exact-match rule applies here, with two accepted spellings per severity and
            // 0 for anything else.
            switch (value)
            {
                case "Ligera":
                case "Light":
                    return 74;
                case "Moderada":
                case "Moderate":
                    return 75;
                case "Severa":                    
                case "Severe":
                    return 76;
                case "Desconocida":
                case "Unknown":
                    return 77;
                default:
                    return 0;
            }
        }

        private string GetSeveridad(int value)
        {
            // Inverse of GetIdSeveridad. Codes outside 74 to 77 give an empty string.
            switch (value)
            {
                case 74:
                    return AppResources.SeveridadLigera;
                case 75:
                    return AppResources.SeveridadModerada;
                case 76:
                    return AppResources.SeveridadSevera;
                case 77:
                    return AppResources.SeveridadDesconocida;
                default:
                    return "";
            }
        }

        /// <summary>
        /// Raised only by the Nombre setter and the three label setters. The int code properties
        /// change without notification.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // The null-conditional call skips raising the event when nothing is subscribed.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
