/*
 * Fetches the doctors of one event from the BuscarMedicosApi controller, with idEvento as the only
 * parameter, through a fresh ModelBase on each call.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using FenviVia.Entities;

namespace FenviVia.Models
{
    public class BuscarMedicosModel
    {
        private const string ApiControllerName = "BuscarMedicosApi";

        public async Task<RootObject<List<Medico>>> GetAsync(long idEvento)
        {
            var modelBase = new ModelBase<List<Medico>>(ApiControllerName);
            return await modelBase.GetAsync(new Dictionary<string, object> { { "idEvento", idEvento } });
        }
    }
}
