/*
 * One linked account as CuentasAsociadasModel.GetListAsync lists it: the child user's id, full
 * name, photo and a parent flag.
 */
namespace FenviVia.Entities
{
    public class CuentaAsociada
    {
        public long IdUserHijo { get; set; }
        public string NombreCompleto { get; set; }
        public string Foto { get; set; }
        public bool CuentaPadre { get; set; }
    }
}
