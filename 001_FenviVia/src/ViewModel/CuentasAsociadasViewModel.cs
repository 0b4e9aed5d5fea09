/*
 * Lists the accounts linked to a user and switches the session between a parent account and one of
 * its linked accounts. Buscar fills Cuentas and flips the two display flags. CambioSesion picks
 * the credentials from the stored settings or from the server, and LoginCambioSesion signs in with
 * them and announces the switch through MessagingCenter. IsLoading from the base class doubles as
 * a guard, so Buscar and CambioSesion do nothing while it is true.
 */
using FenviVia.Entities;
using FenviVia.Models;
using GalaSoft.MvvmLight.Command;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Forms;
using Settings = FenviVia.Entities.Settings;

namespace FenviVia.ViewModel
{
    public class CuentasAsociadasViewModel : VellaroViewModelBase
    {
        private ObservableCollection<CuentaAsociada> _cuentas;
        /// <summary>
        /// SinCuentas and CuentasTrue are kept as opposites: they start as true and false and are
        /// swapped only once an account arrives.
        /// </summary>
        private bool _sincuentas;
        private bool _cuentastrue;
        private long IdUser;
        public ObservableCollection<CuentaAsociada> Cuentas
        {
            get { return _cuentas; }
            set
            {
                _cuentas = value;
                RaisePropertyChanged("Cuentas");
            }
        }
        public bool SinCuentas
        {
            get
            {
                return _sincuentas;
            }
            set
            {
                _sincuentas = value;
                RaisePropertyChanged("SinCuentas");
            }
        }
        public bool CuentasTrue
        {
            get
            {
                return _cuentastrue;
            }
            set
            {
                _cuentastrue = value;
                RaisePropertyChanged("CuentasTrue");
            }
        }
        /// <summary>
        /// The constructor does not fetch; Buscar runs only when called directly or through
        /// BuscarCommand.
        /// </summary>
        public CuentasAsociadasViewModel(long idUser)
        {
            Cuentas = new ObservableCollection<CuentaAsociada>();
            IdUser = idUser;
            SinCuentas = true;
            CuentasTrue = false;
        }
        public async Task Buscar()
        {
            if (!IsLoading)
            {
                IsLoading = true;
                Cuentas = new ObservableCollection<CuentaAsociada>();
                CuentasAsociadasModel model = new CuentasAsociadasModel();
                var b = await model.GetListAsync(IdUser);
                var result = b as RootObject<System.Collections.Generic.List<CuentaAsociada>>;
                Device.BeginInvokeOnMainThread(async () =>
                {
                    if (result.Error)
                    {
                        await App.Current.MainPage.DisplayAlert("Error", result.ErrorDescription, "OK");
                        IsLoading = false;
                    }
                    else
                    {
                        // The flags are set inside the loop, so an empty result leaves them as
                        // they were. A new search after accounts were found keeps CuentasTrue true
                        // even if nothing comes back.
                        foreach (var cuentas in result.Result)
                        {
                            Cuentas.Add(cuentas);
                            SinCuentas = false;
                            CuentasTrue = true;
                            RaisePropertyChanged("Cuentas");
                        }
                    }
                    IsLoading = false;
                });
            }
        }
        public async Task CambioSesion(long idUserHijo)
        {
            if (!IsLoading)
            {
                // Which login runs depends only on the stored IsCuentaAsociada flag. When the
                // session is already a linked account, the stored parent credentials are used and
                // idUserHijo is ignored.
                if (Settings.IsCuentaAsociada)
                {
                    //esta logueado con la cuenta HIJA
                    //hay que recuperar los datos de la cuenta PADRE
                    LoginCambioSesion(Settings.UserPadre, Settings.PasswordPadre, false);
                }
                else
                {
                    //esta logueado con la cuenta PADRE
                    //hay que recuperar los datos de la cuenta HIJA
                    IsLoading = true;
                    CredencialSubCuentaModel model = new CredencialSubCuentaModel();

                    var result = await model.GetAsync(idUserHijo)
                        as RootObject<CredencialSubCuenta>;
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        // IsLoading is cleared before the login starts, because LoginCambioSesion
                        // sets it again itself.
                        IsLoading = false;
                        if (result.Error)
                        {
                            await App.Current.MainPage.DisplayAlert("Error", result.ErrorDescription, "OK");
                        }
                        else
                        {
                            // The PasswordHash returned by the server is passed as the password
                            // argument, with isCuentaAsociada set to true.
                            LoginCambioSesion(result.Result.UserName, result.Result.PasswordHash, true);
                        }
                    });
                }

            }
        }
        /// <summary>
        /// Signs in and, on success, sends "CambioSesion" from the main thread with the App as
        /// sender. IsLoading is reset only on the error path, so after a successful switch it stays
        /// true.
        /// </summary>
        private async Task LoginCambioSesion(string username, string password, bool isCuentaAsociada)
        {
            //LOGIN
            IsLoading = true;
            LoginModel rest = new LoginModel();

            var resultLogin = await rest.AutenticarUsuarioAsync(username, password, isCuentaAsociada)
                as RootObject<int>;
            Device.BeginInvokeOnMainThread(async () =>
            {
                if (resultLogin.Error)
                {
                    await App.Current.MainPage.DisplayAlert("Error", resultLogin.ErrorDescription, "OK");
                    IsLoading = false;
                    return;
                }
                MessagingCenter.Send<App>((App)App.Current, "CambioSesion");
            });
        }
        public RelayCommand BuscarCommand
        {
            get
            {
                return new RelayCommand(async () =>
                {
                    Cuentas = new ObservableCollection<CuentaAsociada>();
                    Buscar();
                });
            }
        }
    }
}
