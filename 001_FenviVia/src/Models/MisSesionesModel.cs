/*
 * Fetches a list of SesionDetail from MisSesionesApi with no parameters, through a new ModelBase
 * typed to that list.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using FenviVia.Entities;

namespace FenviVia.Models
{
    public class MisSesionesModel
    {
        private const string ApiControllerName = "MisSesionesApi";

        public async Task<RootObject<List<SesionDetail>>> GetListAsync()
        {
            var modelBase = new ModelBase<List<SesionDetail>>(ApiControllerName);
            return await modelBase.GetAsync(new Dictionary<string, object>());
        }
    }
}
