/*
 * Describes one treatment area. Seleccionado is a plain flag that raises no change notification.
 */
namespace FenviVia.Entities
{
	public class TratamientoArea
	{
		public long IdAreaTratamiento { get; set; }

		public string Nombre { get; set; }
		public string Descripcion { get; set; }
		public string Area { get; set; }
		public bool Seleccionado { get; set; }
	}
}
