/*
 * Drives the login screen: it fills Login and Password from Settings, authenticates through
 * LoginModel and signals the page by setting Close. The constructor first restores
 * RecordarContrasena. For a confirmed account with a stored token or user, it then fills the
 * fields and runs IngresarCommand at once; otherwise it only prefills them, using UserPadre and
 * PasswordPadre when an associated account is set. A successful login marks the account as
 * registered and confirmed, so the next construction takes the automatic path.
 */
using FenviVia.Entities;
using FenviVia.Models;
using FenviVia.Resources;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using System;
using Xamarin.Forms;

namespace FenviVia.ViewModel
{
    public class LoginViewModel : VellaroViewModelBase
    {
        /// <summary>
        /// Set to true after a successful login or by RegistrarseCommand; nothing in this class
        /// sets it back to false.
        /// </summary>
        bool _close;
        public bool Close
        {
            get { return _close; }
            set { _close = value; RaisePropertyChanged(nameof(Close)); }
        }

        public string MainText { get; set; }

        string _password;
        public string Password
        {
            get { return _password; }
            set { _password = value; RaisePropertyChanged(nameof(Password)); }
        }

        string _login;
        public string Login
        {
            get { return _login; }
            set { _login = value; RaisePropertyChanged(nameof(Login)); }
        }

        bool _recordarContrasena;
        public bool RecordarContrasena
        {
            get
            {
                return _recordarContrasena;
            }
            set
            {
                _recordarContrasena = value;
                // Written through to Settings on every set, including the one the constructor
                // makes.
                Settings.RecordarContrasena = value;
                // Turning the option off empties the stored password and then reloads the field
                // from Settings, so the view sees Password change.
                if (!value)
                {
                    Settings.Password = string.Empty;
                    Password = Settings.Password;
                }
                RaisePropertyChanged(nameof(RecordarContrasena));
            }
        }

        public LoginViewModel()
        {
            // Runs before the fields are filled; when the stored flag is false, the setter empties
            // Settings.Password before the branches below read it.
            RecordarContrasena = Settings.RecordarContrasena;
            // A confirmed account logs in automatically when either a non-blank Token or a
            // non-blank User is stored; with neither, the fields are left unfilled.
            if (Settings.Confirmado)
            {
                if (!string.IsNullOrWhiteSpace(Settings.Token))
                {
                    Login = Settings.User;
                    Password = Settings.Password;

                    // Executes the command with the stored credentials; a blank Password shows the
                    // validation alert instead of sending a request.
                    IngresarCommand.Execute(null);
                }
                else if (!string.IsNullOrWhiteSpace(Settings.User))
                {
                    Login = Settings.User;
                    Password = Settings.Password;
                    IngresarCommand.Execute(null);
                }
            }
            else
            {
                // An unconfirmed associated account prefills UserPadre, and prefills PasswordPadre
                // only when remember-password is on.
                if (Settings.IsCuentaAsociada)
                {
                    Login = Settings.UserPadre;
                    if (Settings.RecordarContrasena)
                    {
                        Password = Settings.PasswordPadre;
                    }
                }
                else
                {
                    Login = Settings.User;
                    if (Settings.RecordarContrasena)
                    {
                        Password = Settings.Password;
                    }
                }
            }

        }

        /// <summary>
        /// Every read of this property creates a new RelayCommand. The async lambda runs as async
        /// void, so Execute returns at the first await, and the constructor does not wait for the
        /// login to finish.
        /// </summary>
        public RelayCommand IngresarCommand
        {
            get
            {
                return new RelayCommand(async () =>
                {
                    IsLoading = true;
                    // The checks run in order, login first and then password; each failure shows
                    // its resource message, clears IsLoading and returns before any request is
                    // made.
                    if (string.IsNullOrWhiteSpace(Login))
                    {
                        await Application.Current.MainPage.DisplayAlert("Error", AppResources.ValidacionCorreo, "OK");
                        IsLoading = false;
                        return;
                    }

                    if (string.IsNullOrWhiteSpace(Password))
                    {
                        await Application.Current.MainPage.DisplayAlert("Error", AppResources.ValidacionPassword, "OK");
                        IsLoading = false;
                        return;
                    }

                    LoginModel rest = new LoginModel();
                    var result = await rest.AutenticarUsuarioAsync(this.Login, this.Password, Settings.IsCuentaAsociada);
                    if (result.Error)
                    {
                        await Application.Current.MainPage.DisplayAlert("Error", result.ErrorDescription, "OK");
                        IsLoading = false;
                        return;
                    }               

                    IsLoading = false;
                    // Reached only after authentication succeeds; these flags send the next
                    // LoginViewModel down the automatic-login branch.
                    Settings.Registrado = true;
                    Settings.Confirmado = true;
                    Close = true;
                });
            }
        }

        public RelayCommand RegistrarseCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    // Clears the stored user, password and associated-account flag before closing,
                    // so a later LoginViewModel finds Settings.User empty and prefills nothing
                    // from it.
                    Settings.Registrado = false;
                    Settings.User = "";
                    Settings.Password = "";
                    Settings.IsCuentaAsociada = false;
                    Close = true;
                });
            }
        }

        public RelayCommand RestablecerCommand
        {
            get { return new RelayCommand(async () =>
            {

                var response = await Application.Current.MainPage.DisplayAlert("Info",AppResources.RecuperarContrasenaConfirmacion,AppResources.Si, "No");
                // Nothing is sent unless the user picks the AppResources.Si button; the current
                // Password field is what goes to ChangePasswordModel.PostAsync, and an error shows
                // GuardadoError rather than the server description.
                if (response)
                {
                    IsLoading = true;
                    var rest = new ChangePasswordModel();
                    var result = await rest.PostAsync(Password);
                    if (result.Error)
                    {
                        await Application.Current.MainPage.DisplayAlert("Error", AppResources.GuardadoError, "OK");
                        IsLoading = false;
                        return;
                    }
                    else
                    {
                        await Application.Current.MainPage.DisplayAlert("Info", AppResources.RecuperarContrasenaEnviada, "OK");
                        IsLoading = false;
                    }
                   
                }             
            });
            }
        }
    }
}
