/*
 * Holds a date and a string as a pair, and reports each change to bound listeners through
 * PropertyChanged.
 */
using System.Runtime.CompilerServices;
using System;
using FenviVia.Annotations;
using System.ComponentModel;

namespace FenviVia.Views.HistorialClinico
{
    public class FechaCualItem : INotifyPropertyChanged
    {
        private DateTime fecha;
        private string cual;

        public DateTime Fecha 
        {
            get => fecha;
            set
            {
                fecha = value;
                // Both setters announce the change under the one name "Serialize", so a listener
                // must watch that name to react to either field, not "Fecha" or "Cual".
                OnPropertyChanged("Serialize");
            }
        }
        public string Cual 
        {
            get => cual;
            set
            {
                cual = value;
                OnPropertyChanged("Serialize");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // With no subscribers, raising the event does nothing.
            if (PropertyChanged is null)
            {
                return;
            }
            PropertyChanged.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
