using System;
using System.IO;
using FenviVia.Entities;
using FenviVia.Models;
using HeadlessPhone;

namespace FenviVia.Tests
{
    /// <summary>
    /// The backend, a fresh settings file and the app launched from MainActivity on the phone
    /// stand-in. <c>Ingresado</c> starts it as a user who logged in before (Registrado and
    /// Confirmado stored), as the login page leaves it.
    /// </summary>
    public sealed class Telefono : IDisposable
    {
        public Servidor Servidor { get; }
        public Phone Phone { get; }

        public Telefono(Action antes = null)
        {
            Servidor = new Servidor();
            antes?.Invoke();
            Phone = Launcher.Launch(p => p.Output = TextWriter.Null);
        }

        public static Telefono Ingresado(string usuario, string password) => new Telefono(() =>
        {
            var login = new LoginModel().AutenticarUsuarioAsync(usuario, password, false).Result;
            if (login.Error) throw new InvalidOperationException(login.ErrorDescription);
            Settings.Registrado = Settings.Confirmado = true;
        });

        public void Dispose()
        {
            Phone.Dispose();
            Servidor.Dispose();
        }
    }
}
