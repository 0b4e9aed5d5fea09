/*
 * Billing data kept entirely as strings, dates included. DatosFacturacionModel.GetAsync fetches
 * it, and its PostAsync sends the whole object back and gets a long in return.
 */
namespace FenviVia.Entities
{
    public class DatosFacturacion
    {
        public string RFCPaciente { get; set; }
        public string DireccionFiscal { get; set; }
        public string Seguro { get; set; }
        public string Poliza { get; set; }
        public string CorreoSeguro { get; set; }
        public string TelefonoSeguro { get; set; }
        public string Garante { get; set; }
        public string RFCGarante { get; set; }
        public string DirecccionGarante { get; set; }
        public string TarjetaCredito { get; set; }
        public string Codigo { get; set; }
        public string fechavencimiento { get; set; }
        public string Fecha1 { get; set; }
        public string Fecha2 { get; set; }
    }
}
