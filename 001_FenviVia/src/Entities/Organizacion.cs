/*
 * An organization entry with a name, a picture and privacy text. Selected is its only property
 * that raises PropertyChanged, so a change to any other property after binding does not refresh
 * the view.
 */
using System.ComponentModel;

namespace FenviVia.Entities
{
    public class Organizacion : INotifyPropertyChanged
    {
        public int IdOrganizacion { get; set; }
        public string Nombre { get; set; }
        public string Descripcion { get; set; }
        public string Imagen { get; set; }
        public string AvisoPrivacidad { get; set; }
        public bool CuestionarioCompleto { get; set; }

        // The Actual badge of OrganizacionesMedicoPage follows it while the list is shown.
        private bool _selected;
        public bool Selected
        {
            get { return _selected; }
            // Raises the event on every set, even when the new value equals the old one.
            set
            {
                _selected = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Selected)));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
