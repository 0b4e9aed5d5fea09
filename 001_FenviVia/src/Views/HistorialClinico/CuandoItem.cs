/*
 * Holds one entry of four values (Cual, Donde, the nullable date Cuando and Estado) and notifies
 * bound listeners whenever any of them is assigned. Every setter stores its value and then raises
 * PropertyChanged under the single name "Serialize" rather than its own property name.
 */
using System;

using FenviVia.Annotations;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace FenviVia.Views.HistorialClinico
{
    public class CuandoItem : INotifyPropertyChanged
    {
        private string cual;
        private string donde;
        private DateTime? cuando;
        private string estado;

        public string Cual
        {
            get
            {
                return cual;
            }
            set
            {
                cual = value;
                // Raised on every assignment, even when the value is unchanged, so a listener
                // watching "Serialize" reacts to a change in any of the four fields.
                OnPropertyChanged("Serialize");
            }
        }
        public string Donde
        {
            get
            {
                return donde;
            }
            set
            {
                donde = value;
                OnPropertyChanged("Serialize");
            }
        }
        /// <summary>
        /// Null is accepted and stored, and it is announced like any other value.
        /// </summary>
        public DateTime? Cuando
        {
            get
            {
                return cuando;
            }
            set
            {
                cuando = value;
                OnPropertyChanged("Serialize");
            }
        }

        public string Estado
        {
            get
            {
                return estado;
            }
            set
            {
                estado = value;
                OnPropertyChanged("Serialize");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName]string propertyName = null)
        {
            // With no subscribers, the null-conditional call does nothing; otherwise the handlers
            // run synchronously on the setter's thread.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
