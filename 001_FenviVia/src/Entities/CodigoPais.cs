/*
 * Data records for a country dialing entry: a name, a two-letter ISO code, a dial code, a priority
 * and its list of area codes.
 */
using System.Collections.Generic;
namespace FenviVia.Entities
{
    public class CodigoPais
    {
        public string Nombre { get; set; }
        public string iso2 { get; set; }
        public string dialCode { get; set; }
        public int priority { get; set; }
        public List<AreaCode> AreaCodeList { get; set; }
    }
    public class AreaCode {
        public string codigo { get; set; }
    }
}
