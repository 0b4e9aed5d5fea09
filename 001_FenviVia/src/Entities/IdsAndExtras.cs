/*
 * An answer id with its extra text, the item type of Pregunta.IdsRespuestas.
 */
namespace FenviVia.Entities
{
    public class IdsAndExtras
    {
        public long IdRespuesta { get; set; }
        public string TextoExtra { get; set; }
    }
}
