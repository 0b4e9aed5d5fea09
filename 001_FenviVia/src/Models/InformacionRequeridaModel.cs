/*
 * Asks InformacionRequeridaApi, with no parameters, which patient data are required, and returns
 * the envelope as received.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using FenviVia.Entities;

namespace FenviVia.Models
{
    public class InformacionRequeridaModel
    {
        private const string ApiControllerName = "InformacionRequeridaApi";

        public async Task<RootObject<InformacionRequeridaPaciente>> GetAsync()
        {
            var modelBase = new ModelBase<InformacionRequeridaPaciente>(ApiControllerName);
            return await modelBase.GetAsync(new Dictionary<string, object>());
        }
    }
}
