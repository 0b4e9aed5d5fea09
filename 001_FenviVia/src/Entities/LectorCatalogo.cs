/*
 * A catalog entry holding only a numeric id and a name.
 */
namespace FenviVia.Entities
{
    public class LectorCatalogo
    {
        public long Id { get; set; }
        public string Nombre { get; set; }
    }
}
