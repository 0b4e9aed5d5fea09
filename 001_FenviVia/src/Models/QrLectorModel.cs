/*
 * Talks to RegistroVisitantesApi: a GET for LectorCatalogo lists chosen by id and tipo, and a POST
 * that submits a code for a site and session, tagged with this device's station id.
 */
using FenviVia.Entities;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace FenviVia.Models
{
    public class QrLectorModel
    {
        private  const string ApiControllerName = "RegistroVisitantesApi";

        public async Task<RootObject<List<LectorCatalogo>>> GetAsync(long id, int tipo)
        {
            // Passes 256000 explicitly, the same limit ModelBase uses by default.
            var modelBase = new ModelBase<List<LectorCatalogo>>(ApiControllerName, 256000);

            var param = new Dictionary<string, object>
            {
                {"id", id  },
                {"tipo", tipo  }
            };

            return await modelBase.GetAsync(param);
        }

        /// <summary>
        /// idEstacion is read from Settings at call time and added alongside the caller's values.
        /// The body is the JSON literal null.
        /// </summary>
        public async Task<RootObject<Registro>> PostAsync(string codigo, long idSede, long idSesion)
        {
            var modelBase = new ModelBase<Registro>(ApiControllerName, 256000);

            var parameters = new Dictionary<string, object>
            {
                {"codigo", codigo },
                {"idSede", idSede },
                {"idSesion", idSesion },
                {"idEstacion", Settings.IdEstacion }
            };

            return await modelBase.PostAsync(null, parameters);
        }
    }
}
