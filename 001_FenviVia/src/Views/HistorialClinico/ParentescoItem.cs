/*
 * Models one family-relationship entry in a clinical history form, holding a numeric relationship
 * id, a cause-of-death flag, a condition text and a list of strings. The view reads and writes the
 * relationship as a localized label through ParentescoString, which converts to and from the
 * numeric id with two switch tables and offers choices from ListParentesco. Setting the label,
 * flag or condition raises PropertyChanged with the name "Serialize" rather than their own names,
 * so listeners react to a single name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using FenviVia.Annotations;
using Newtonsoft.Json;
using FenviVia.Resources;

namespace FenviVia.Views.HistorialClinico
{
    public class ParentescoItem : INotifyPropertyChanged
    {
        private bool causaFallecimiento;
        private string condicion;

        /// <summary>
        /// Numeric relationship code; GetParentesco recognizes 37 to 41 and 51 to 55, and any other
        /// value reads back as an empty label.
        /// </summary>
        public int IdParentesco { get; set; }

        /// <summary>
        /// Excluded from JSON, so only IdParentesco carries the relationship when serialized.
        /// </summary>
        [JsonIgnore]
        public string ParentescoString
        {
            get { return GetParentesco(this.IdParentesco); }
            set
            {
                // Example: setting "Father" stores 37, and reading back gives AppResources.Padre;
                // text matching no case stores 0.
                this.IdParentesco = GetIdParentesco(value);
                OnPropertyChanged("Serialize");
            }
        }

        public bool CausaFallecimiento
        {
            get { return causaFallecimiento; }
            set
            {
                causaFallecimiento = value;
                OnPropertyChanged("Serialize");
            }
        }
        public string Condicion
        {
            get { return condicion; }
            set
            {
                condicion = value;
                OnPropertyChanged("Serialize");
            }
        }

        public List<string> Cuales { get; set; }

        /// <summary>
        /// Builds a new list on every read, ordered the same way as the ascending codes in
        /// GetParentesco.
        /// </summary>
        [JsonIgnore]
        public List<string> ListParentesco
        {
            get
            {
                List<String> list = new List<string>
                {
                    AppResources.Padre,
                    AppResources.Madre,
                    AppResources.Abuelo,
                    AppResources.Abuela,
                    AppResources.Tutor,
                    AppResources.Hermano,
                    AppResources.Hermana,
                    AppResources.Tio,
                    AppResources.Tia,
                    AppResources.Otro
                };

                return list;
            }

        }

        /// <summary>
        /// Matches exact, case-sensitive Spanish and English literals, plus accented variants for
        /// uncle and aunt, rather than the AppResources values; any other string, including null,
        /// returns 0.
        /// </summary>
        private int GetIdParentesco(string value)
        {
            switch (value)
            {
                case "Padre":
                case "Father":
                    return 37;
                case "Madre":
                case "Mother":
                    return 38;
                case "Abuelo":
                case "Grandfather":
                    return 39;
                case "Abuela":
                case "Grandmother":
                    return 40;
                case "Tutor":
                case "Tutora":
                    return 41;
                case "Hermano":
                case "Brother":
                    return 51;
                case "Hermana":
                case "Sister":
                    return 52;
                case "Tio":
                case "Uncle":
                case "Tío":
                    return 53;
                case "Tia":
                case "Aunt":
                case "Tía":
                    return 54;
                case "Otro":
                case "Other":
                    return 55;
                default:
                    return 0;
            }
          
        }
        /// <summary>
        /// Inverse of GetIdParentesco, returning the localized resource string for a code, or an
        /// empty string for 0 or an unknown code.
        /// </summary>
        private string GetParentesco (int value)
        {
            switch (value)
            {
                case 37:
                    return AppResources.Padre;
                case 38:
                    return AppResources.Madre;
                case 39:
                    return AppResources.Abuelo;
                case 40:
                    return AppResources.Abuela;
                case 41:
                    return AppResources.Tutor;
                case 51:
                    return AppResources.Hermano;
                case 52:
                    return AppResources.Hermana;
                case 53:
                    return AppResources.Tio;
                case 54:
                    return AppResources.Tia;
                case 55:
                    return AppResources.Otro;
                default:
                    return "";
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

       

        /// <summary>
        /// CallerMemberName supplies the caller's name only when no argument is passed; the setters
        /// here always pass "Serialize".
        /// </summary>
        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged(
           [CallerMemberName] string propertyName = null)
        {
            // The null-conditional call skips raising the event when nothing is subscribed.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
