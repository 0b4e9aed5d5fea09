/*
 * A plain data holder for one checkbox entry: an id, a text, selection and read-only flags, and a
 * free-text input.
 */
namespace FenviVia.Entities.ChartItems
{
    public class CheckboxItem
    {
        public int Id { get; set; }
        public string Descripcion { get; set; }
        public bool Notas { get; set; }
        public bool Selected { get; set; }
        public string InputText { get; set; }
        public bool ReadOnly { get; set; }
    }
}
