using System.Collections.Generic;

namespace FenviVia.Entities
{
    public class Pregunta
    {
        public long IdPregunta { get; set; }
        public string Nombre { get; set; }
        public string Descripcion { get; set; }
        public bool Multiple { get; set; }
        public bool Abierta { get; set; }
        public bool Obligatorio { get; set; }
        public string IsObligatorio => Obligatorio ? "*" : string.Empty;
        public int Orden { get; set; }
        public string Grupo { get; set; }
        public string Respuestas { get; set; }
        public List<IdsAndExtras> IdsRespuestas { get; set; } = new List<IdsAndExtras>();
    }
}
