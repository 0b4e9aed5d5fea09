/*
 * Two text fields, NombrePermisos and Antecedentes, with no logic of their own.
 */
namespace FenviVia.Entities
{
    public class Permiso
    {
        public string NombrePermisos { get; set; }
        public string Antecedentes { get; set; }
    }
}
