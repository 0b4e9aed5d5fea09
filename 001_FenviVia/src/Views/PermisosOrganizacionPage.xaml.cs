/*
 * Shows an organization's permissions through a view model built from its id, letting the user
 * leave or go on to a privacy notice page. When that notice page raises its own OnClose, its
 * Aceptado value is copied here, this page's OnClose fires, and the notice page is popped.
 */
using FenviVia.Entities;
using FenviVia.Resources;
using Plugin.Settings;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.Xaml;

namespace FenviVia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PermisosOrganizacionPage : ContentPage
    {
        public List<Permiso> Permisos;
        public bool Aceptado;
        public int IdOrganizacion;
        public event EventHandler OnClose;
        private ViewModel.PermisosOrganizacionViewModel _vm;
        public PermisosOrganizacionPage(int idOrganizacion, string nombreOrganizacion)
        {
            InitializeComponent();
            IdOrganizacion = idOrganizacion;
            _vm = new ViewModel.PermisosOrganizacionViewModel(idOrganizacion,false);
            _vm.NombreOrganizacion = nombreOrganizacion;
            // The view model becomes the binding context after its name is set, so the XAML
            // bindings read from it.
            BindingContext = _vm;
        }
        private async void GradientButtonSec_OnClicked(object sender, EventArgs e)
        {
            await Navigation.PopAsync();
        }
        private async void GradientButton_OnClicked(object sender, EventArgs e)
        {
            // A notice page is pushed only when none is already on the navigation or modal stack,
            // so repeated taps do not stack copies.
            if(Navigation.NavigationStack.All(x=>x.GetType()!=typeof(AvisoPrivacidadPage))
                && Navigation.ModalStack.All(x=>x.GetType()!=typeof(AvisoPrivacidadPage)))
            {
                AvisoPrivacidadPage porpags = new AvisoPrivacidadPage(_vm.AvisoPrivacidad);
                porpags.OnClose+= Page_OnClose;
                Navigation.PushAsync(porpags);
            }
            
        }

        private void Page_OnClose(object sender, EventArgs e)
        {
            var parent = sender as AvisoPrivacidadPage;
            // OnClose subscribers run before the notice page is popped, so Aceptado is already set
            // while it is still shown.
            Close(parent.Aceptado);
            Navigation.PopAsync();
        }

        /// <summary>
        /// Subclasses can override this to change how the result is stored or reported.
        /// </summary>
        protected virtual void Close(bool aceptado)
        {
            Aceptado = aceptado;
            OnClose?.Invoke(this, new EventArgs());
        }
    }
}
