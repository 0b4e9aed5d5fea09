/*
 * Fetches the Pregunta list for one organization from PreguntasApi.
 */
using FenviVia.Entities;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace FenviVia.Models
{
    public class PreguntasModel
    {
        private const string ApiControllerName = "PreguntasApi";

        /// <summary>
        /// Errors come back through the envelope's Error and ErrorDescription rather than as
        /// exceptions.
        /// </summary>
        public async Task<RootObject<List<Pregunta>>> GetListAsync(int idOrganizacion)
        {
            var modelBase = new ModelBase<List<Pregunta>>(ApiControllerName);
            var param = new Dictionary<string, object>()
            {
                 {"idOrganizacion", idOrganizacion}
            };
            return await modelBase.GetAsync(param);
        }
    }
}
