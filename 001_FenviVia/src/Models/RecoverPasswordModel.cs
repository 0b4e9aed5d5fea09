/*
 * Posts an email address to RecoverPasswordApi and reads a bool from the envelope.
 */
using FenviVia.Entities;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace FenviVia.Models
{
  internal class RecoverPasswordModel
    {
        private const string ApiControllerName = "RecoverPasswordApi";

        public async Task<RootObject<bool>> PostAsync(string correo)
        {
            var modelBase = new ModelBase<bool>(ApiControllerName);
            // The address is sent in the query string, not in the JSON body, which is the literal
            // null.
            var parameters = new Dictionary<string, object>
            {
                {"correo", correo}
            };
            return await modelBase.PostAsync(null, parameters);
        }
    }
}
