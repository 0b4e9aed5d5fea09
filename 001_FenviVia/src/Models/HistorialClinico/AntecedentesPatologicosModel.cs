/*
 * Reads and saves an AntecedentesPatologicos record through ModelBase, bound to the
 * AntecedentesPatologicosApi controller name.
 */
using FenviVia.Entities;
using FenviVia.Entities.HistorialClinico;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace FenviVia.Models.HistorialClinico
{
    public class AntecedentesPatologicosModel
    {
        private const string ApiControllerName = "AntecedentesPatologicosApi";

        /// <summary>
        /// A new ModelBase is built on each call. The empty dictionary means this GET adds no
        /// parameters of its own.
        /// </summary>
        public async Task<RootObject<AntecedentesPatologicos>> GetAsync()
        {
            var modelBase = new ModelBase<AntecedentesPatologicos>(ApiControllerName);
            Dictionary<string, object> param = new Dictionary<string, object>();

            return await modelBase.GetAsync(param);
        }
        /// <summary>
        /// Unlike most sibling models, the post reply here is typed as int through
        /// ModelBase&lt;int&gt;. The null argument passes no extra parameters.
        /// </summary>
        public async Task<RootObject<int>> PostAsync(AntecedentesPatologicos datos)
        {
            var modelBase = new ModelBase<int>(ApiControllerName);
            return await modelBase.PostAsync(datos, null);
        }

    }
}
