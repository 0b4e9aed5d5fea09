/*
 * Holds one date; the Fecha setter raises PropertyChanged on every assignment, even when the value
 * is unchanged, and never under the name Fecha, so bindings on Fecha are not refreshed by writes
 * from code.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using FenviVia.Annotations;

namespace FenviVia.Views.HistorialClinico
{
    /// <summary>
    /// One row of its list view; like QuirurgicosItem, every edit is signalled as "Serialize".
    /// </summary>
    public class FechaItem : INotifyPropertyChanged
    {
        private DateTime fecha;
        public DateTime Fecha
        {
            get => fecha;
            set
            {
                fecha = value;
                OnPropertyChanged("Serialize");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The explicit name passed by the setter takes the place of CallerMemberName.
        /// </summary>
        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
