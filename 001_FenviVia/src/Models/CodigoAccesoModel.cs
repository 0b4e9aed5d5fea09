/*
 * Fetches a Codigo from CodigoAccesoApi with an empty parameter set and returns the envelope as
 * received.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using FenviVia.Entities;

namespace FenviVia.Models
{
    public class CodigoAccesoModel
    {
        private const string ApiControllerName = "CodigoAccesoApi";

        public async Task<RootObject<Codigo>> GetAsync()
        {
            var modelBase = new ModelBase<Codigo>(ApiControllerName);
            return await modelBase.GetAsync(new Dictionary<string, object>());
        }
    }
}
