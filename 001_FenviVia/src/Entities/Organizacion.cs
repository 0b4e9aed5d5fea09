namespace FenviVia.Entities
{
    public class Organizacion
    {
        public int IdOrganizacion { get; set; }
        public string Nombre { get; set; }
        public string Descripcion { get; set; }
        public string Imagen { get; set; }
        public string AvisoPrivacidad { get; set; }
        public bool CuestionarioCompleto { get; set; }
        public bool Selected { get; set; }
    }
}
