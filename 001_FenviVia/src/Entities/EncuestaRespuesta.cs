namespace FenviVia.Entities
{
    public class EncuestaRespuesta
    {
        public long IdPreguntaOpcion { get; set; }
        public string TextoExtra { get; set; }
        // An open question has no option: its typed answer goes in TextoExtra under the question's id.
        public long IdPregunta { get; set; }
    }
}
