/*
 * A chosen option id with its typed extra text.
 */
namespace FenviVia.Entities
{
    public class RespuestaPaciente
    {
        public long IdPreguntaOpcion { get; set; }
        public string TextoExtra { get; set; }
    }
}
