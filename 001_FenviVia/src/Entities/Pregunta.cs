/*
 * One survey or questionnaire question. It derives from the MVVM Light ObservableObject, so
 * Respuestas can raise its change.
 */
using System.Collections.Generic;

namespace FenviVia.Entities
{
    public class Pregunta : GalaSoft.MvvmLight.ObservableObject
    {
        string _respuestas;

        public long IdPregunta { get; set; }
        public string Nombre { get; set; }
        public string Descripcion { get; set; }
        public bool Multiple { get; set; }
        public bool Abierta { get; set; }
        public bool Obligatorio { get; set; }
        /// <summary>
        /// Gives an asterisk for a mandatory question and an empty string otherwise; it raises no
        /// change when Obligatorio changes.
        /// </summary>
        public string IsObligatorio => Obligatorio ? "*" : string.Empty;
        public int Orden { get; set; }
        public string Grupo { get; set; }
        // The questionnaire and survey pages write the chosen options here; the row shows them.
        public string Respuestas { get => _respuestas; set { _respuestas = value; RaisePropertyChanged(nameof(Respuestas)); } }
        /// <summary>
        /// Starts empty, so answers can be added right away.
        /// </summary>
        public List<IdsAndExtras> IdsRespuestas { get; set; } = new List<IdsAndExtras>();
    }
}
