/*
 * A survey as EncuestaModel.GetAsync returns it: its id, its name and its questions.
 */
using System.Collections.Generic;

namespace FenviVia.Entities
{
    public class Encuesta
    {
        public long IdEncuesta { get; set; }
        public string Nombre { get; set; }
        public List<Pregunta> Preguntas { get; set; }
    }
}
