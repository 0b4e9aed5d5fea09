/*
 * Three history permission flags as HistorialClinicoModel.GetAsync returns them; each one defaults
 * to false.
 */
namespace FenviVia.Entities
{
    public class PermisosHistorialClinico
    {
        public bool AntecedentesNoPatologicosAdultos { get; set; }
        public bool AntecedentesNoPatologicosNiños { get; set; }
        public bool AntecedentesGineoobdtreticos { get; set; }
    }
}
