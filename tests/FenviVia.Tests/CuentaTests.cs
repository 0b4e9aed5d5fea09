using System;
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
        public async Task LoginGuardaTokenYUsuario()
        {
            using var servidor = new Servidor();
            var result = await new LoginModel().AutenticarUsuarioAsync(Servidor.Paciente, Servidor.PacientePassword, false);

            Assert.False(result.Error, result.ErrorDescription);
            Assert.False(string.IsNullOrEmpty(Settings.Token));
            Assert.Equal("paciente", Settings.TipoPersona);
            Assert.True(Settings.IdUser > 0);
            Assert.Equal(Settings.IdUser, Settings.IdUserPadre);
            Assert.Equal(Servidor.Paciente, Settings.User);
        }

        [Fact]
        public async Task LoginConPasswordErroneoMuestraElMensajeDelServidor()
        {
            using var servidor = new Servidor();
            var result = await new LoginModel().AutenticarUsuarioAsync(Servidor.Paciente, "otra", false);

            Assert.True(result.Error);
            Assert.False(string.IsNullOrEmpty(result.ErrorDescription));
            Assert.NotEqual(AppResources.GenericError, result.ErrorDescription);
            Assert.Equal(string.Empty, Settings.Token);
        }

        [Fact]
        public async Task LoginSinServidorMuestraConnectFailure()
        {
            using var servidor = new Servidor();
            Settings.TokenUri = "http://127.0.0.1:9/token";
            var result = await new LoginModel().AutenticarUsuarioAsync(Servidor.Paciente, Servidor.PacientePassword, false);

            Assert.True(result.Error);
            Assert.Equal(AppResources.ConnectFailure, result.ErrorDescription);
        }

        [Fact]
        public async Task RegistroCreaUnaCuentaQuePuedeIngresar()
        {
            using var servidor = new Servidor();
            var alta = await new SignUpModel().PostAsync(new SignUpUser
            {
                Nombres = "Lucía", ApellidoPaterno = "Ramos", ApellidoMaterno = "Gil", Correo = "lucia@fenvivia.example",
                Password = "Lucia1234", ConfirmPassword = "Lucia1234", CountryCode = "52", TelefonoMovil = "5512345678",
                FechaNacimiento = new DateTime(1990, 5, 1)
            });
            Assert.False(alta.Error, alta.ErrorDescription);

            var login = await new LoginModel().AutenticarUsuarioAsync(alta.ErrorDescription, "Lucia1234", false);
            Assert.False(login.Error, login.ErrorDescription);
            Assert.Equal("Lucía Ramos Gil", Settings.NombreCompleto);
        }
    }
}
