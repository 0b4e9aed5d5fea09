/*
 * Hosts the side menu and content area: it first shows a full-screen loading indicator, then on
 * its first appearance builds the menu, picks a tab page by the stored person type and checks the
 * stored login again. Sign-out requests from the tab page, or a failed re-login, are passed on as
 * the CerrarSesion event to whoever owns this page.
 */
using System;
using FenviVia.Entities;
using FenviVia.Helpers;
using FenviVia.Models;
using FenviVia.Views.Common;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenviVia.Views.Navigation
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RootPage : MasterDetailPage
    {
        public event EventHandler CerrarSesion;

        /// <summary>
        /// Delegates to the main constructor with sayWelcome false.
        /// </summary>
        public RootPage() : this(false)
        {
           
        }

        public RootPage(bool sayWelcome)
        {
            InitializeComponent();

            // Placeholder menu until InitializeMasterDetail replaces it; MasterDetailPage requires
            // its Master to have a Title.
            Master = new ContentPage { Title = "Vellaro Health" };

            Detail = NavigationPageHelper.Create(new ContentPage
            {
                BackgroundColor = Color.White,
                Content = new CustomActivityIndicator
                {
                    IsVisible = true,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                }
            });
            IsGestureEnabled = false;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // When a page has been pushed over the tabs, appearing again means coming back from
            // it, so the menu is not rebuilt and the login is not checked again.
            if (Detail?.Navigation != null && Detail.Navigation.NavigationStack.Count > 1)
                return;

            await NavigationService.BeginInvokeOnMainThreadAsync(InitializeMasterDetail);

            LoginModel loginModel = new LoginModel();

            // Authenticates again with the stored credentials; on an error it logs out and raises
            // CerrarSesion.
            var resultadoLogin = await loginModel.AutenticarUsuarioAsync(Entities.Settings.User,
                Entities.Settings.Password, Entities.Settings.IsCuentaAsociada);
            if(resultadoLogin.Error)
            {
                await loginModel.LogOutAsync();
                OnCerrarSesion();
            }
        }

        private async void LaunchSampleInDetail(Page page, bool animated)
        {
            Detail = NavigationPageHelper.Create(page);
        }

        private async void InitializeMasterDetail()
        {
            var master = new MainMenuPage(new NavigationService(Navigation, LaunchSampleInDetail));
            Master = master;

            // Person type "medico" gets TabPageCliente, and any other value gets TabPage; both
            // forward their sign-out to this page.
            if (Entities.Settings.TipoPersona == "medico")
            {
                var detailPage = new TabPageCliente();
                detailPage.CerrarSesion += DetailOnCerrarSesion;
                Detail = NavigationPageHelper.Create(detailPage);
            }
            else
            {
                var detailPage = new TabPage();
                detailPage.CerrarSesion += DetailOnCerrarSesion;
                Detail = NavigationPageHelper.Create(detailPage);
            }
        }

        private void DetailOnCerrarSesion(object sender, EventArgs eventArgs)
        {
            OnCerrarSesion();
        }

        protected virtual void OnCerrarSesion()
        {
            CerrarSesion?.Invoke(this, EventArgs.Empty);
        }
    }
}
