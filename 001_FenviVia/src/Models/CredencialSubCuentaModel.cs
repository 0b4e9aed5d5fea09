/*
 * Fetches the user name and password hash of one linked account from CredencialSubCuentaApi, with
 * idUserHijo as the only parameter; each call builds a new ModelBase.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using FenviVia.Entities;

namespace FenviVia.Models
{
    public class CredencialSubCuentaModel
    {
        private const string ApiControllerName = "CredencialSubCuentaApi";

        public async Task<RootObject<CredencialSubCuenta>> GetAsync(long idUserHijo)
        {
            var modelBase = new ModelBase<CredencialSubCuenta>(ApiControllerName);
            return await modelBase.GetAsync(new Dictionary<string, object> { { "idUserHijo", idUserHijo } });
        }
    }
}
