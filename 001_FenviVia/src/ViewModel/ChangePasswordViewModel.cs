/*
 * Checks a new password typed twice, sends it to the server, and on success stores it in the app
 * settings and sets Close so the page can close. The checks run in order before any request is
 * made, and each stops at its first failure with its own alert.
 */
using FenviVia.Models;
using FenviVia.Resources;
using GalaSoft.MvvmLight.Command;
using System;
using Xamarin.Forms;
using Settings = FenviVia.Entities.Settings;

namespace FenviVia.ViewModel
{
    class ChangePasswordViewModel : VellaroViewModelBase
    {
        private bool _close;
        private string _password;
        private string _confirmPassword;

        public string Password
        {
            get
            {
                return _password;
            }
            set
            {
                _password = value;
                RaisePropertyChanged("Password");
            }
        }

        public string ConfirmPassword
        {
            get
            {
                return _confirmPassword;
            }
            set
            {
                _confirmPassword = value;
                RaisePropertyChanged("ConfirmPassword");
            }
        }
        public bool Close
        {
            get
            {
                return _close;
            }
            set
            {
                _close = value;
                RaisePropertyChanged("Close");
            }
        }

        public ChangePasswordViewModel()
        {

        }

        public RelayCommand GuardarCommand
        {
            get
            {
                return new RelayCommand(async () =>
                {
                    // Blank means null, empty or only whitespace, so a password made of spaces is
                    // refused before the two fields are compared.
                    if (string.IsNullOrWhiteSpace(Password))
                    {
                        await Application.Current.MainPage.DisplayAlert("Error", AppResources.DebeIngresarLaContrasena, "OK");
                        return;
                    }
                    if (string.IsNullOrWhiteSpace(ConfirmPassword))
                    {
                        await Application.Current.MainPage.DisplayAlert("Error", AppResources.DebeIngresarLaConfirmacionDeLaContrasena, "OK");
                        return;
                    }

                    // The comparison is exact and case-sensitive: "abc" and "abc " differ and give
                    // the mismatch alert.
                    if (Password != ConfirmPassword)
                    {
                        await Application.Current.MainPage.DisplayAlert("Error", AppResources.LasContraseñasNoCoinciden, "OK");
                        return;
                    }

                    // IsLoading also turns IsEnabled off through the base class, but only for the
                    // request; the checks above run with the controls still enabled.
                    IsLoading = true;
                    ChangePasswordModel rest = new ChangePasswordModel();
                    var result = await rest.PostAsync(Password);
                    if (result.Error)
                    {
                        await Application.Current.MainPage.DisplayAlert("Error", result.ErrorDescription, "OK");
                    }
                    else
                    {
                        await Application.Current.MainPage.DisplayAlert("Info", AppResources.LaContraseñaSeActualizoCorrectamente, "OK");
                        // The stored password changes only after the server accepted it and the
                        // info alert was dismissed, so a failed request leaves the saved value as
                        // it was.
                        Settings.Password = Password;
                        Close = true;
                    }
                    IsLoading = false;
                });
            }
        }
    }
}
