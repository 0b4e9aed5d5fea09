/*
 * Calls CuentasAsociadasApi in two ways: GetListAsync lists the accounts linked to idUser, and
 * PostAsync sends a SignUpUser and returns an int. Each call builds its own ModelBase typed to the
 * result it expects.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using FenviVia.Entities;

namespace FenviVia.Models
{
    public class CuentasAsociadasModel
    {
        private const string ApiControllerName = "CuentasAsociadasApi";

        public async Task<RootObject<List<CuentaAsociada>>> GetListAsync(long idUser)
        {
            var modelBase = new ModelBase<List<CuentaAsociada>>(ApiControllerName);
            return await modelBase.GetAsync(new Dictionary<string, object> { { "idUser", idUser } });
        }

        public async Task<RootObject<int>> PostAsync(SignUpUser user)
        {
            var modelBase = new ModelBase<int>(ApiControllerName);
            return await modelBase.PostAsync(user);
        }
    }
}
