/*
 * One medication row with five fields. Every setter stores its value and raises PropertyChanged
 * under the single name "Serialize", whatever the field and whether or not the value changed. A
 * subscriber learns only that the row changed, not which field, and bindings on Nombre, Dosis and
 * the rest are not refreshed by writes from code.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using FenviVia.Annotations;

namespace FenviVia.Views.HistorialClinico
{
    /// <summary>
    /// One row of its list view; like QuirurgicosItem, every edit is signalled as "Serialize".
    /// </summary>
    public class MedicamentoItem : INotifyPropertyChanged
    {
        private string nombre;
        public string Nombre
        {
            get => nombre;
            set
            {
                nombre = value;
                OnPropertyChanged("Serialize");
            }
        }

        private string dosis;
        public string Dosis
        {
            get => dosis;
            set
            {
                dosis = value;
                OnPropertyChanged("Serialize");
            }
        }

        private string frecuencis;
        public string Frecuencis
        {
            get => frecuencis;
            set
            {
                frecuencis = value;
                OnPropertyChanged("Serialize");
            }
        }

        /// <summary>
        /// Activo is the only field that is not a string; it starts as false.
        /// </summary>
        private bool activo;
        public bool Activo
        {
            get => activo;
            set
            {
                activo = value;
                OnPropertyChanged("Serialize");
            }
        }

        /// <summary>
        /// FechaCese is kept as free text rather than a DateTime, so no date format is enforced
        /// here.
        /// </summary>
        private string fechaCese;
        public string FechaCese
        {
            get => fechaCese;
            set
            {
                fechaCese = value;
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
