/*
 * One entry of the list that EstadosModel.GetAsync fetches, made of an id and a name.
 */
namespace FenviVia.Entities
{
    public class Estados
    {
        public long IdEstado { get; set; }
        public string Nombre { get; set; }
    }
}
