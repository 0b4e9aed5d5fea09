/*
 * One doctor in the list that BuscarMedicosModel.GetAsync fetches for an event.
 */
namespace FenviVia.Entities
{
    public class Medico
    {
        public long IdMedico { get; set; }
        public string Nombre { get; set; }
        public string Especialidad { get; set; }
    }
}
