/*
 * Sets the UI culture from the device language, then picks the root page from the stored
 * registration and confirmation flags and swaps it as the user moves on. Pages raise events
 * (registration completed, login confirmed, session closed), and each handler detaches itself and
 * re-runs the same page selection. MessagingCenter messages from the home page and a navigation
 * label replace the root page directly, on the main thread.
 */
using System.Globalization;
using System.Threading;
using FenviVia.Entities;
using Plugin.Settings;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DLToolkit.Forms.Controls;

namespace FenviVia
{
    public partial class App : Application
    {
        public static MasterDetailPage MasterDetailPage;

        public App()
        {
            // Any Spanish device language maps to Mexican Spanish and every other language to US
            // English. This is set before any page is built.
            if (CultureInfo.InstalledUICulture.TwoLetterISOLanguageName == "es")
            {
                Thread.CurrentThread.CurrentUICulture =
                    CultureInfo.CreateSpecificCulture("es-MX");
            }
            else
            {
                Thread.CurrentThread.CurrentUICulture =
                    CultureInfo.CreateSpecificCulture("en-US");
            }

            InitializeComponent();
            FlowListView.Init();
            SetMainPage();

            MessagingCenter.Subscribe<Views.HomePage>(this, "Login", sender =>
            {
                // Each swap is marshalled to the main thread because MainPage is UI state.
                Device.BeginInvokeOnMainThread(() =>
                {
                    var loginPage = new Views.LoginPage();
                    // Attaching the handler lets a confirmed login return to SetMainPage, which
                    // will then show the root page if the confirmed flag is set.
                    loginPage.LoginConfirmado += LoginOnLoginConfirmado;
                    MainPage = loginPage;
                });
            });

            MessagingCenter.Subscribe<Views.HomePage>(this, "SignUp", sender =>
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    var singUpPage = new Views.SignUpPage();
                    singUpPage.RegistroCompletado += SignUpOnRegistroCompletado;
                    MainPage = singUpPage;
                });
            });

            // Always shows the home page, whatever the stored flags say.
            MessagingCenter.Subscribe<Views.Common.HomeLabelNavigation>(this, "Home", sender =>
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    var homePage = new Views.HomePage();
                    MainPage = homePage;
                });
            });
        }

        /// <summary>
        /// Each handler detaches itself first, so the page being replaced no longer references the
        /// app, and then recomputes the root page.
        /// </summary>
        private void SignUpOnRegistroCompletado(object sender, System.EventArgs eventArgs)
        {
            ((Views.SignUpPage)sender).RegistroCompletado -= SignUpOnRegistroCompletado;
            SetMainPage();
        }


        private void SetMainPage()
        {
            // Not registered leads to the home page, registered and confirmed leads to the root
            // page, and registered but unconfirmed leads to login.
            if (!Entities.Settings.Registrado)
            {
                var homePage = new Views.HomePage();
                MainPage = homePage;
            }
            else
            {
                if (Entities.Settings.Confirmado)
                {
                    var rootPage = new Views.Navigation.RootPage();
                    rootPage.CerrarSesion += RootPageOnCerrarSesion;
                    MainPage = rootPage;
                }
                else
                {
                    var loginPage = new Views.LoginPage();
                    loginPage.LoginConfirmado += LoginOnLoginConfirmado;
                    MainPage = loginPage;
                }
            }

            // Applies white bar text to whichever page was chosen above.
            MainPage.SetValue(NavigationPage.BarTextColorProperty, Color.White);
        }

        private void RootPageOnCerrarSesion(object sender, System.EventArgs eventArgs)
        {
            ((Views.Navigation.RootPage)sender).CerrarSesion -= RootPageOnCerrarSesion;
            SetMainPage();
        }

        private void LoginOnLoginConfirmado(object sender, System.EventArgs eventArgs)
        {
            ((Views.LoginPage)sender).LoginConfirmado -= LoginOnLoginConfirmado;
            SetMainPage();
        }

        protected override void OnStart()
        {

        }

        protected override void OnSleep()
        {

        }

        protected override void OnResume()
        {

        }
    }
}
