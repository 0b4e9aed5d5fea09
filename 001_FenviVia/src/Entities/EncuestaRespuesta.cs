namespace FenviVia.Entities
{
    public class EncuestaRespuesta
    {
        public long IdPreguntaOpcion { get; set; }
        public string TextoExtra { get; set; }
    }
}
