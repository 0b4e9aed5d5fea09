/*
 * Internal model that reads and saves a CuestionarioCovid record through ModelBase against the
 * CuestionarioCovidApi controller name.
 */
using FenviVia.Entities;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace FenviVia.Models.HistorialClinico
{
    internal class CuestionarioCovidModel
    {
        private const string ApiControllerName = "CuestionarioCovidApi";

        /// <summary>
        /// A new ModelBase is built on each call. The empty dictionary means the GET carries no
        /// parameters of its own.
        /// </summary>
        public async Task<RootObject<CuestionarioCovid>> GetAsync()
        {
            var modelBase = new ModelBase<CuestionarioCovid>(ApiControllerName);
            Dictionary<string, object> param = new Dictionary<string, object>();

            return await modelBase.GetAsync(param);
        }

        /// <summary>
        /// The post reply is typed as int through ModelBase&lt;int&gt;. The null argument adds no
        /// parameters.
        /// </summary>
        public async Task<RootObject<int>> PostAsync(CuestionarioCovid datos)
        {
            var modelBase = new ModelBase<int>(ApiControllerName);
            return await modelBase.PostAsync(datos, null);
        }

    }
}
