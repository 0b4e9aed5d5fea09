/*
 * Fetches the Paciente list for one site from PacientesApi, filtered by the busqueda text.
 */
using FenviVia.Entities;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace FenviVia.Models
{
    public class PacientesModel
    {
        private const string ApiControllerName = "PacientesApi";

        public async Task<RootObject<List<Paciente>>> GetListAsync(long idSede, string busqueda)
        {
            var modelBase = new ModelBase<List<Paciente>>(ApiControllerName);
            // A null busqueda is sent as an empty value, for example "idSede=7&busqueda=".
            var parameters = new Dictionary<string, object>
            {
                { "idSede", idSede},
                { "busqueda", busqueda }
            };
            return await modelBase.GetAsync(parameters);
        }
    }
}
