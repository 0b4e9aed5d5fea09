/*
 * Fetches the history permission flags from HistorialClinicoApi with no parameters and returns the
 * envelope from a ModelBase made for that call.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using FenviVia.Entities;

namespace FenviVia.Models
{
    public class HistorialClinicoModel
    {
        private const string ApiControllerName = "HistorialClinicoApi";

        public async Task<RootObject<PermisosHistorialClinico>> GetAsync()
        {
            var modelBase = new ModelBase<PermisosHistorialClinico>(ApiControllerName);
            return await modelBase.GetAsync(new Dictionary<string, object>());
        }
    }
}
