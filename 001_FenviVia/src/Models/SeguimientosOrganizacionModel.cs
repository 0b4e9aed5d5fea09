/*
 * Makes the same pair of chart reads as SeguimientosModel, but against SeguimientosOrganizacionApi
 * and scoped by an organization and a user id.
 */
using FenviVia.Entities;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace FenviVia.Models
{
    public class SeguimientosOrganizacionModel
    {
        private const string ApiControllerName = "SeguimientosOrganizacionApi";

        /// <summary>
        /// Both ids are sent, for example "idOrganizacion=2&amp;idUser=15".
        /// </summary>
        public async Task<RootObject<List<ChartEntry>>> GetAsync(int idOrganizacion, long idUser)
        {
            var modalBase = new ModelBase<List<ChartEntry>>(ApiControllerName);
            var parameters = new Dictionary<string, object>()
            {
                { "idOrganizacion", idOrganizacion},
                { "idUser", idUser}
            };
            return await modalBase.GetAsync(parameters);
        }

        /// <summary>
        /// The compiler tells the two overloads apart by the first parameter's type, int versus
        /// long. An int first argument picks the organization overload; only a long one reaches
        /// this method.
        /// </summary>
        public async Task<RootObject<List<ChartEntryItem>>> GetAsync(long idChartEntry, long idUser)
        {
            var modelBase = new ModelBase<List<ChartEntryItem>>(ApiControllerName);

            var parameters = new Dictionary<string, object>
            {
                {"idChartEntry", idChartEntry},
                { "idUser", idUser}
            };

            return await modelBase.GetAsync(parameters);
        }
    }
}
