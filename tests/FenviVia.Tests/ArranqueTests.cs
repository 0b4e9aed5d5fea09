/*
 * Checks which page the app opens at start for the stored account state: HomePage when nothing is
 * stored (its Ingresa button leads to LoginPage), LoginPage when only the registered flag is set,
 * and TabPageCliente without a Historial tab after a doctor signs in.
 */
using FenviVia.Entities;
using FenviVia.Views;
using FenviVia.Views.Navigation;
using Xamarin.Forms;
using Xunit;

namespace FenviVia.Tests
{
    public class ArranqueTests
    {
        /// <summary>
        /// Returns the root page of the NavigationPage in RootPage's detail; any other MainPage or
        /// detail throws InvalidCastException.
        /// </summary>
        static Page Detalle(Application app) => ((NavigationPage)((RootPage)app.MainPage).Detail).RootPage;

        [Fact]
        public void SinDatosMuestraHomePageEIngresaAbreElLogin()
        {
            using var t = new Telefono();
            Assert.IsType<HomePage>(t.Phone.App.MainPage);

            t.Phone.Tap("Ingresa");
            Assert.IsType<LoginPage>(t.Phone.App.MainPage);
        }

        [Fact]
        public void RegistradoSinConfirmarMuestraElLogin()
        {
            using var t = new Telefono(() => Settings.Registrado = true);
            Assert.IsType<LoginPage>(t.Phone.App.MainPage);
        }

        [Fact]
        public void MedicoConfirmadoVeLasPestanasDeMedico()
        {
            using var t = Telefono.Ingresado(Servidor.Medico, Servidor.MedicoPassword);
            Assert.IsType<TabPageCliente>(Detalle(t.Phone.App));
            Assert.False(t.Phone.Shows("[pestaña] Historial"));
        }
    }
}
