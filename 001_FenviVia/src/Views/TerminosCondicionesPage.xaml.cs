/*
 * Shows the terms and conditions either as a modal with accept and cancel buttons or, when
 * constructed with perfil true, as a read-only page with a single close button; Aceptado stays
 * false unless the user accepts.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenviVia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TerminosCondicionesPage : ContentPage
    {
        public bool Aceptado { get; set; }
        /// <summary>
        /// Decides how cancel dismisses the page: true pops the navigation stack, false pops the
        /// modal stack.
        /// </summary>
        bool perfil = false;
        public TerminosCondicionesPage(bool perfil = false)
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            Aceptado = false;
            this.perfil = perfil;

            if (perfil)
            {
                AceptarButton.IsVisible = false;
                CancelarButton.IsVisible = false;
                CancelarButton2.IsVisible = true;
            }
        }

        void AceptarButton_OnClicked(object sender, EventArgs e)
        {
            Aceptado = true;
            // The accept button is hidden when perfil is true, so accepting only happens in the
            // modal case.
            Navigation.PopModalAsync(true);
        }

        void CancelarButton_OnClicked(object sender, EventArgs e)
        {
            Aceptado = false;
            if(perfil)
            {
                Navigation.PopAsync(true);
            }
            else
            {
                Navigation.PopModalAsync(true);
            }

        }
    }
}
