/*
 * Reads and saves an AntecedentesNoPatologicosNinos record through ModelBase, bound to the
 * AntecedentesNoPatologicosNinosApi controller name.
 */
using FenviVia.Entities;
using FenviVia.Entities.HistorialClinico;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace FenviVia.Models.HistorialClinico
{
    public class AntecedentesNoPatologicosNinosModel
    {
        private const string ApiControllerName = "AntecedentesNoPatologicosNinosApi";
                
        /// <summary>
        /// A new ModelBase is built on each call. The empty parameter dictionary means this GET
        /// adds nothing of its own to the request.
        /// </summary>
        public async Task<RootObject<AntecedentesNoPatologicosNinos>> GetAsync()
        {
            var modelBase = new ModelBase<AntecedentesNoPatologicosNinos>(ApiControllerName);
            Dictionary<string, object> param = new Dictionary<string, object>();

            return await modelBase.GetAsync(param);
        }
        /// <summary>
        /// The reply is typed as a long through ModelBase&lt;long&gt;, not as the record. The null
        /// argument adds no parameters.
        /// </summary>
        public async Task<RootObject<long>> PostAsync(AntecedentesNoPatologicosNinos datos)
        {
            var modelBase = new ModelBase<long>(ApiControllerName);
            return await modelBase.PostAsync(datos, null);
        }

    }
}
