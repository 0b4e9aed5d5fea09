/*
 * Reads ChartEntry lists, and the ChartEntryItem list of one entry, from SeguimientosApi, and
 * posts a valor for one item.
 */
using FenviVia.Entities;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace FenviVia.Models
{
    public class SeguimientosModel
    {
        private const string ApiControllerName = "SeguimientosApi";

        /// <summary>
        /// With no parameters, the bare controller URI is requested.
        /// </summary>
        public async Task<RootObject<List<ChartEntry>>> GetAsync()
        {
            var modalBase = new ModelBase<List<ChartEntry>>(ApiControllerName);
            var parameters = new Dictionary<string, object>() {};
            return await modalBase.GetAsync(parameters);
        }

        /// <summary>
        /// Uses the same controller as the parameterless overload; the idChartEntry key selects
        /// item data instead.
        /// </summary>
        public async Task<RootObject<List<ChartEntryItem>>> GetAsync(long idChartEntry)
        {
            var modelBase = new ModelBase<List<ChartEntryItem>>(ApiControllerName);

           var parameters = new Dictionary<string, object>
            {
                {"idChartEntry", idChartEntry}
            };

            return await modelBase.GetAsync(parameters);
        }

        /// <summary>
        /// ModelBase serializes the anonymous object as indented JSON with property names taken
        /// from the variables, for example {"idChartEntryItem": 9, "valor": "72"}. The empty
        /// dictionary adds no query string.
        /// </summary>
        public async Task<RootObject<int>> PostAsync(long idChartEntryItem, string valor)
        {
            var modelBase = new ModelBase<int>(ApiControllerName);
            var parameters = new Dictionary<string, object>() { };
            var obj = new { idChartEntryItem, valor };
            return await modelBase.PostAsync(obj, parameters);
        }
    }
}
