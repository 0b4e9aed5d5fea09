/*
 * Starts the backend in-process on loopback and points the app at it through two environment
 * variables and a temporary settings file made for each instance. Dispose stops the server and
 * deletes that file. These values and Settings are shared by the whole process, so the assembly
 * disables test parallelization.
 */
using System;
using System.IO;
using System.Linq;
using FenviVia.Backend;
using FenviVia.Entities;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace FenviVia.Tests
{
    /// <summary>
    /// The clinic server stand-in started in-process on a free loopback port, and a fresh
    /// settings file pointed at it, as the login page stores them.
    /// </summary>
    public sealed class Servidor : IDisposable
    {
        public const string Paciente = "paciente@fenvivia.example", PacientePassword = "Paciente123";
        public const string Medico = "medico@fenvivia.example", MedicoPassword = "Medico123";

        readonly WebApplication app;
        readonly string settings = Path.Combine(Path.GetTempPath(), "fenvivia-" + Guid.NewGuid().ToString("N") + ".txt");

        public string Url { get; }
        public Store Store => app.Services.GetRequiredService<Store>();

        public Servidor()
        {
            // Port 0 lets the OS pick a free port. The bound address is read back from app.Urls
            // and given exactly one trailing slash.
            app = BackendServer.Start("http://127.0.0.1:0");
            Url = app.Urls.First().TrimEnd('/') + "/";
            Environment.SetEnvironmentVariable("FENVIVIA_SETTINGS", settings);
            Environment.SetEnvironmentVariable("FENVIVIA_SERVER", Url);
            Settings.ApiUri = Settings.VellaroApiUri;
            Settings.TokenUri = Settings.VellaroTokenUri;
        }

        public void Dispose()
        {
            app.StopAsync().Wait();
            File.Delete(settings);
        }
    }
}
