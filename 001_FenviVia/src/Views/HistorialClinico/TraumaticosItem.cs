/*
 * Holds three string fields, TipoTraumatismo, Fecha and Secuelas. Each setter stores its value and
 * raises PropertyChanged with no check for an unchanged value, so one handler sees every edit of
 * the row without knowing which field changed.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using FenviVia.Annotations;

namespace FenviVia.Views.HistorialClinico
{
    /// <summary>
    /// One row of its list view; like QuirurgicosItem, every edit is signalled as "Serialize".
    /// </summary>
    public class TraumaticosItem : INotifyPropertyChanged
    {
        private string tipoTraumatismo;
        public string TipoTraumatismo
        {
            get => tipoTraumatismo;
            set
            {
                tipoTraumatismo = value;
                OnPropertyChanged("Serialize");
            }
        }

        /// <summary>
        /// Fecha is a string here, unlike the DateTime Fecha of FechaItem, so the text is stored as
        /// entered with no date parsing.
        /// </summary>
        private string fecha;
        public string Fecha
        {
            get => fecha;
            set
            {
                fecha = value;
                OnPropertyChanged("Serialize");
            }
        }

        private string secuelas;
        public string Secuelas
        {
            get => secuelas;
            set
            {
                secuelas = value;
                OnPropertyChanged("Serialize");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
