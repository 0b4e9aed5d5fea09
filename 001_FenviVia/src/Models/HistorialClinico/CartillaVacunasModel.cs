/*
 * Reads and saves a CartillaVacunas record through ModelBase, bound to the CartillaVacunasApi
 * controller name.
 */
using FenviVia.Entities;
using FenviVia.Entities.HistorialClinico;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace FenviVia.Models.HistorialClinico
{
    public class CartillaVacunasModel
    {
        private const string ApiControllerName = "CartillaVacunasApi";

        /// <summary>
        /// A new ModelBase is built on each call. The empty dictionary means this GET adds no
        /// parameters of its own.
        /// </summary>
        public async Task<RootObject<CartillaVacunas>> GetAsync()
        {
            var modelBase = new ModelBase<CartillaVacunas>(ApiControllerName);
            Dictionary<string, object> param = new Dictionary<string, object>();

            return await modelBase.GetAsync(param);
        }
        /// <summary>
        /// The post reply is typed as a long through ModelBase&lt;long&gt;. The null argument adds
        /// no parameters.
        /// </summary>
        public async Task<RootObject<long>> PostAsync(CartillaVacunas datos)
        {
            var modelBase = new ModelBase<long>(ApiControllerName);
            return await modelBase.PostAsync(datos, null);
        }

    }
}
