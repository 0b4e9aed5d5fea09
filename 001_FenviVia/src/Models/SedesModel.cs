/*
 * Wraps SedesApi: SedeDetail by idSede, a POST carrying an asistira flag, and a parameterless GET
 * that returns a SedeDetail list.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using FenviVia.Entities;

namespace FenviVia.Models
{
    public class SedesModel
    {
        private const string ApiControllerName = "SedesApi";
     
        /// <summary>
        /// The reply payload is a single SedeDetail.
        /// </summary>
        public async Task<RootObject<SedeDetail>> GetAsync(long idSede)
        {
            var modelBase = new ModelBase<SedeDetail>(ApiControllerName);
            var param = new Dictionary<string, object> 
            {
                {"idSede", idSede}
            };

            return await modelBase.GetAsync(param);
        }

        /// <summary>
        /// C# formats the bool as "True" or "False", so the query reads, for example,
        /// "idSede=5&amp;asistira=True".
        /// </summary>
        public async Task<RootObject<int>> PostAsync(long idSede, bool asistira)
        {
            var modelBase = new ModelBase<int>(ApiControllerName);
            var param = new Dictionary<string, object>
            {
                { "idSede", idSede},
                { "asistira", asistira}
            };

            return await modelBase.PostAsync(null, param);
        }

        /// <summary>
        /// Shares the controller with the detail call; the absence of idSede is what separates the
        /// two requests, and the payload is read as a list.
        /// </summary>
        public async Task<RootObject<List<SedeDetail>>> GetMisEventosAsync()
        {
            var modelBase = new ModelBase<List<SedeDetail>>(ApiControllerName);
            var param = new Dictionary<string, object>
            {
              
            };

            return await modelBase.GetAsync(param);
        }
    }
}
