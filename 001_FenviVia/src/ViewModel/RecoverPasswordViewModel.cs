/*
 * Sends a password-recovery request for the typed email and reports the outcome by alert. Correo
 * is bound from the view. GuardarCommand checks it, posts it through RecoverPasswordModel and on
 * success raises an OK notification the view can react to.
 */
using FenviVia.Entities;
using FenviVia.Models;
using FenviVia.Resources;
using GalaSoft.MvvmLight.Command;
using System;
using Xamarin.Forms;

namespace FenviVia.ViewModel
{
    public class RecoverPasswordViewModel : VellaroViewModelBase
    {
        private string _correo;
        public string Correo
        {
            get
            {
                return _correo;
            }
            set
            {
                _correo = value;
                RaisePropertyChanged("Correo");
            }
        }

        public RecoverPasswordViewModel()
        {

        }

        public RelayCommand GuardarCommand
        {
            get
            {
                // The getter builds a new command on every read. The async lambda runs
                // fire-and-forget, because RelayCommand takes a plain Action.
                return new RelayCommand(async () =>
                {
                    // Empty or whitespace-only input is rejected before IsLoading is set or any
                    // request is made.
                    if (string.IsNullOrWhiteSpace(Correo))
                    {
                        await Application.Current.MainPage.DisplayAlert("Error", AppResources.ValidacionCorreo, "OK");
                        return;
                    }
                    IsLoading = true;
                    var model = new RecoverPasswordModel();
                    var result = await model.PostAsync(Correo);
                    if (result.Error)
                    {
                        await Application.Current.MainPage.DisplayAlert("Error", result.ErrorDescription, "OK");
                    }
                    else
                    {
                        await Application.Current.MainPage.DisplayAlert("Info", AppResources.RecuperarContrasenaEnviada, "OK");
                        // OK names no property in this class. It only signals listeners, after the
                        // user has dismissed the info alert.
                        RaisePropertyChanged("OK");
                    }
                    IsLoading = false;
                });
            }
        }
    }
}
