/*
 * Holds the four text values of one surgical record and reports changes through PropertyChanged.
 * Each setter stores its value and then raises the event under the name "Serialize", never under
 * its own property name, so listeners see one notification name whichever field changed.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using FenviVia.Annotations;
using Xamarin.Forms;

namespace FenviVia.Views.HistorialClinico
{
    public class QuirurgicosItem : INotifyPropertyChanged
    {
        private string tipoCirugia;
        private string fecha;
        private string motivo;
        private string complicaciones;

        #region ### [Propiedades] ###
        public string TipoCirugia
        {
            get => tipoCirugia;
            set
            {
                tipoCirugia = value;
                // Listeners watching "Serialize" are notified on every assignment, even one that
                // repeats the current value, because no comparison comes before the call.
                OnPropertyChanged("Serialize");
            }
        }
        public string Fecha
        {
            get => fecha;
            set
            {
                fecha = value;
                OnPropertyChanged("Serialize");
            }
        }
        public string Motivo
        {
            get => motivo;
            set
            {
                motivo = value;
                OnPropertyChanged("Serialize");
            }
        }
        public string Complicaciones
        {
            get => complicaciones;
            set
            {
                complicaciones = value;
                OnPropertyChanged("Serialize");
            }
        }


        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Passes the given name through unchanged. The attribute supplies the caller's member name
        /// only when no argument is given, and the setters here always pass "Serialize" explicitly.
        /// </summary>
        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

    }
}
