/*
 * Sends the new password to ChangePasswordApi as a named parameter with a null body and returns
 * the boolean envelope from ModelBase.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using FenviVia.Entities;

namespace FenviVia.Models
{
    public class ChangePasswordModel
    {
        private const string ApiControllerName = "ChangePasswordApi";

        public async Task<RootObject<bool>> PostAsync(string password)
        {
            var modelBase = new ModelBase<bool>(ApiControllerName);
            return await modelBase.PostAsync(null, new Dictionary<string, object> { { "password", password } });
        }
    }
}
