/*
 * Shows the login screen by binding a new LoginViewModel and raising LoginConfirmado when that
 * view model reports a change to Close. Registration and password recovery are started from here.
 */
using FenviVia.Entities;
using FenviVia.Helpers;
using FenviVia.ViewModel;
using GalaSoft.MvvmLight;
using Plugin.Settings;
using Plugin.VersionTracking;
using System;
using System.ComponentModel;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenviVia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginPage : ContentPage
    {
        /// <summary>
        /// Raised with empty arguments; subscribers decide what follows a confirmed login.
        /// </summary>
        public event EventHandler LoginConfirmado;

        private LoginViewModel _vm;
        public LoginPage()
        {
            InitializeComponent();

            _vm = new LoginViewModel();
            // The handler is never detached, so the page stays subscribed as long as the view
            // model lives.
            _vm.PropertyChanged += VmOnPropertyChanged;
            BindingContext = _vm;

            // Points the API and token endpoints at the Vellaro values each time this page is
            // built, before any login request runs.
            Settings.ApiUri = Settings.VellaroApiUri;
            Settings.TokenUri = Settings.VellaroTokenUri;

            if (Device.RuntimePlatform == Device.iOS)
            {
                Padding = new Thickness(0, 30, 0, 0);
            }
        }

        private void VmOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Every other property change is ignored.
            if (e.PropertyName == nameof(LoginViewModel.Close))
            {
                OnLoginConfirmado();
            }
        }
        protected virtual void OnLoginConfirmado()
        {
            LoginConfirmado?.Invoke(this, EventArgs.Empty);
        }

        private void ButtonRegistrate_OnClicked(object sender, EventArgs e)
        {
            // A new HomePage is passed as the sender, so only subscribers registered for HomePage
            // senders receive "SignUp".
            MessagingCenter.Send(new HomePage(), "SignUp");
        }

        private void TapGestureRecognizer_OnTapped(object sender, EventArgs e)
        {
            // Skips the push if a RecoverPassword page is already on either stack, so repeated
            // taps open no duplicates.
            if (Navigation.NavigationStack.Any(x => x.GetType() == typeof(RecoverPassword)) ||
                Navigation.ModalStack.Any(x => x.GetType() == typeof(RecoverPassword)))
                return;

            Navigation.PushModalAsync(new RecoverPassword().Create());
        }
    }
}
