/*
 * One picture address with an indicator text; EventoDetail.Images fills only Foto.
 */
namespace FenviVia.Entities
{
    public class Images
    {
        public string Foto { get; set; }
        public string Indicador { get; set; }
    }
}
