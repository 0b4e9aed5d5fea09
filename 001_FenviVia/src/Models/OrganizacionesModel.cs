/*
 * Calls OrganizacionesApi to list Organizacion entries, optionally filtered by tipoPersona, and to
 * post or delete a single organization id, all through ModelBase.
 */
using FenviVia.Entities;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace FenviVia.Models
{
    public class OrganizacionesModel
    {
        private const string ApiControllerName = "OrganizacionesApi";

        /// <summary>
        /// tipoPersona is sent as given; a null value yields "tipoPersona=" with an empty value,
        /// since interpolating null gives an empty string.
        /// </summary>
        public async Task<RootObject<List<Organizacion>>> GetAsync(string tipoPersona)
        {
            var modelBase = new ModelBase<List<Organizacion>>(ApiControllerName);
            var parameters = new Dictionary<string, object>
            {
                {"tipoPersona", tipoPersona}
            };

            return await modelBase.GetAsync(parameters);
        }

        /// <summary>
        /// The empty dictionary makes ModelBase request the bare controller URI with no query
        /// string. It must be empty rather than null, because GetAsync does not accept null.
        /// </summary>
        public async Task<RootObject<List<Organizacion>>> GetAsync()
        {
            var modelBase = new ModelBase<List<Organizacion>>(ApiControllerName);
            var parameters = new Dictionary<string, object>
            {

            };

            return await modelBase.GetAsync(parameters);
        }

        /// <summary>
        /// No object is posted, so the body is the JSON literal null and the id goes in the query
        /// string. The reply payload is an int.
        /// </summary>
        public async Task<RootObject<int>> PostAsync(int idOrganizacion)
        {
            var modelBase = new ModelBase<int>(ApiControllerName);
            var parameters = new Dictionary<string, object>
            {
                {"idOrganizacion", idOrganizacion}
            };

            return await modelBase.PostAsync(null, parameters);
        }

        /// <summary>
        /// Uses the same idOrganizacion query key as the post, on a DELETE request.
        /// </summary>
        public async Task<RootObject<int>> DeleteAsync(int idOrganizacion)
        {
            var modelBase = new ModelBase<int>(ApiControllerName);
            var parameters = new Dictionary<string, object>
            {
                {"idOrganizacion", idOrganizacion}
            };

            return await modelBase.DeleteAsync(parameters);
        }
    }
}
