/*
 * Lists the Permiso entries for one organization from OrganizacionesPermisosApi.
 */
using FenviVia.Entities;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace FenviVia.Models
{
    public class PermisosOrganizacionesModel
    {
        private const string ApiControllerName = "OrganizacionesPermisosApi";

        public async Task<RootObject<List<Permiso>>> GetAsync(int IdOrganizacion)
        {
            var modelBase = new ModelBase<List<Permiso>>(ApiControllerName);
            // The key has a capital I, so the query reads "IdOrganizacion=4", unlike the lowercase
            // key used by the other organization calls.
            var parameters = new Dictionary<string, object>
            {
                {"IdOrganizacion", IdOrganizacion}
            };

            return await modelBase.GetAsync(parameters);
        }
    }
}
