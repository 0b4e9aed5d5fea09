/*
 * Checks that a login which cannot reach the token endpoint reports an error carrying the
 * ConnectFailure resource text.
 */
using System.Threading.Tasks;
using FenviVia.Entities;
using FenviVia.Models;
using FenviVia.Resources;
using Xunit;

namespace FenviVia.Tests
{
    public class CuentaTests
    {
        [Fact]
        public async Task LoginSinServidorMuestraConnectFailure()
        {
            using var servidor = new Servidor();
            // Points the token endpoint away from the running Servidor, so the login request
            // cannot connect.
            Settings.TokenUri = "http://127.0.0.1:9/token";
            var result = await new LoginModel().AutenticarUsuarioAsync(Servidor.Paciente, Servidor.PacientePassword, false);

            Assert.True(result.Error);
            Assert.Equal(AppResources.ConnectFailure, result.ErrorDescription);
        }
    }
}
