/*
 * Shows the web page at a given URL with a loading indicator and reports whether the user accepted
 * or declined. Both buttons and the page disappearing go through Close, which stores the choice in
 * Aceptado and then raises OnClose.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenviVia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AvisoPrivacidadPage : ContentPage
    {
        /// <summary>
        /// Starts false and is set only by Close.
        /// </summary>
        public bool Aceptado;
        public event EventHandler OnClose;

        public AvisoPrivacidadPage(string url)
        {
            InitializeComponent();
            // Stays visible until the web view raises Navigated.
            Loading.IsVisible = true;
            Aceptado = false;

            var source = new UrlWebViewSource
            {
                Url = url
            };

            WebViewView2.Source = url;
        }

        private void GradientButton_OnClicked(object sender, EventArgs e)
        {
            Close(true);
        }

        private void GradientButtonSec_OnClicked(object sender, EventArgs e)
        {
            Close(false);
        }

        protected override void OnDisappearing()
        {
            Close(false);
            base.OnDisappearing();
        }

        void WebViewView2_Navigating(object sender, WebNavigatingEventArgs e)
        {
            Loading.IsVisible = true;
        }

        void WebViewView2_Navigated(object sender, WebNavigatedEventArgs e)
        {
            Loading.IsVisible = false;
        }

        /// <summary>
        /// Aceptado is set before OnClose is raised, so handlers can read the choice from the
        /// sender.
        /// </summary>
        protected virtual void Close(bool aceptado)
        {
            Aceptado = aceptado;
            OnClose?.Invoke(this, EventArgs.Empty);
        }
    }
}
