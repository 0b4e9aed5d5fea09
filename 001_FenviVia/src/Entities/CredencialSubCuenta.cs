/*
 * A user name and password hash pair, as CredencialSubCuentaModel.GetAsync returns it for a linked
 * account.
 */
namespace FenviVia.Entities
{
    public class CredencialSubCuenta
    {
        public string UserName { get; set; }
        public string PasswordHash { get; set; }
    }
}
