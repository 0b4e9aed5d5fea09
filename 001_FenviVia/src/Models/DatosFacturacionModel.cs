/*
 * Reads and saves billing data through DatosFacturacionApi. GetAsync sends no parameters, and
 * PostAsync posts the whole DatosFacturacion and returns a long. Each call makes a fresh ModelBase
 * typed to its result.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using FenviVia.Entities;

namespace FenviVia.Models
{
    public class DatosFacturacionModel
    {
        private const string ApiControllerName = "DatosFacturacionApi";

        public async Task<RootObject<DatosFacturacion>> GetAsync()
        {
            var modelBase = new ModelBase<DatosFacturacion>(ApiControllerName);
            return await modelBase.GetAsync(new Dictionary<string, object>());
        }

        public async Task<RootObject<long>> PostAsync(DatosFacturacion datos)
        {
            var modelBase = new ModelBase<long>(ApiControllerName);
            return await modelBase.PostAsync(datos);
        }
    }
}
