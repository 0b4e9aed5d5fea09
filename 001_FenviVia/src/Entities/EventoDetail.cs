/*
 * Full data of one event as EventosModel.GetAsync returns it, including its venues.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace FenviVia.Entities
{
    public class EventoDetail
    {
        public long IdEvento { get; set; }
        public string Nombre { get; set; }
        public string Descripcion { get; set; }
        public string Foto1 { get; set; }
        public string Foto2 { get; set; }
        public string Foto3 { get; set; }
        public List<Sedes> Sedes { get; set; } = new List<Sedes>();

        /// <summary>
        /// Builds a new collection on every read from the non-blank photos, in order; with Foto1
        /// empty and Foto2 and Foto3 set it holds two images. Changes made to the returned
        /// collection are not kept.
        /// </summary>
        public ObservableCollection<Images> Images => new ObservableCollection<Images>(
            new[] { Foto1, Foto2, Foto3 }.Where(f => !string.IsNullOrWhiteSpace(f)).Select(f => new Images { Foto = f }));
    }
}
