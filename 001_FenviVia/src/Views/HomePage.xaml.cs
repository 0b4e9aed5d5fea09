using System;
using System.Threading.Tasks;
using FenviVia.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenviVia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomePage : ContentPage
    {
        public HomePage()
        {
            InitializeComponent();
        }

        // Boton iniciar sesion
        void ButtonIniciarSesion_OnClicked(object sender, EventArgs e)
        {
            // Navigation is handled by whoever subscribes to "Login" from a HomePage sender.
            MessagingCenter.Send(this, "Login");
        }
                    // Boton registrar
        void ButtonUnete_OnClicked(object sender, EventArgs e)
        {
            MessagingCenter.Send(this, "SignUp");
        }

        // Animaciones
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Setting Content to null and back makes the page rebuild its layout each time it
            // appears, before the animations reset the views.
            var backup = Content;
            Content = null;
            Content = backup;
            Animations();
        }

        /// <summary>
        /// async void, so OnAppearing does not wait; the logo animates for 600 ms, then both
        /// buttons fade in together over 500 ms.
        /// </summary>
        async void Animations()
        {
            // Refresca los items en la pagina
            // (Los items pierden opacidad en la animacion de salida de la pagina principal)
            ImageVellaro.Opacity           = 0;
            // The XAML starts the logo and buttons hidden, so they are shown here only after their
            // opacity is zero, which avoids a flash.
            ImageVellaro.IsVisible         = true;
            ImageVellaro.Scale             = 0.8;
            ButtonUnete.Opacity          = 0;
            ButtonUnete.IsVisible        = true;
            ButtonIniciarSesion.Opacity = 0;
            ButtonIniciarSesion.IsVisible=true;

            // Animaciones de la imagen de marca
            await Task.WhenAll
                (ImageVellaro.FadeTo(1, 600),
                ImageVellaro.ScaleTo(1, 600));

            // Animaciones de los botones en pantalla
            await Task.WhenAll
                (ButtonUnete.FadeTo(1,           500),
                ButtonIniciarSesion.FadeTo(1,        500));
        }
    }
}
