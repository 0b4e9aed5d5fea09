/*
 * Reads and saves an AntecedentesHeredofamiliares record through ModelBase, bound to the
 * AntecedentesHeredofamiliaresApi controller name.
 */
using FenviVia.Entities;
using FenviVia.Entities.HistorialClinico;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace FenviVia.Models.HistorialClinico
{
    public class AntecedentesHeredofamiliaresModel
    {
        private const string ApiControllerName = "AntecedentesHeredofamiliaresApi";

        /// <summary>
        /// A new ModelBase is built on each call. The empty dictionary means this GET adds no
        /// parameters of its own.
        /// </summary>
        public async Task<RootObject<AntecedentesHeredofamiliares>> GetAsync()
        {
            var modelBase = new ModelBase<AntecedentesHeredofamiliares>(ApiControllerName);
            Dictionary<string, object> param = new Dictionary<string, object>();

            return await modelBase.GetAsync(param);
        }
        /// <summary>
        /// The reply is typed as a long through ModelBase&lt;long&gt;, not as the record. The null
        /// second argument adds no parameters to the post.
        /// </summary>
        public async Task<RootObject<long>> PostAsync(AntecedentesHeredofamiliares datos)
        {
            var modelBase = new ModelBase<long>(ApiControllerName);
            return await modelBase.PostAsync(datos, null);
        }

    }
}
