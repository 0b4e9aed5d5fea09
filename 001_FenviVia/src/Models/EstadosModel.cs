/*
 * Fetches the whole Estados list from EstadosApi with no parameters, through a new ModelBase typed
 * to the list.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using FenviVia.Entities;

namespace FenviVia.Models
{
    public class EstadosModel
    {
        private const string ApiControllerName = "EstadosApi";

        public async Task<RootObject<List<Estados>>> GetAsync()
        {
            var modelBase = new ModelBase<List<Estados>>(ApiControllerName);
            return await modelBase.GetAsync(new Dictionary<string, object>());
        }
    }
}
