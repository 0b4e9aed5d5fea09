/*
 * Holds the clinical-history permissions that HistorialClinicoModel returns, for binding. The
 * constructor does not load anything; the caller runs Buscar, which does nothing while IsLoading
 * is already true.
 */
using FenviVia.Entities;
using FenviVia.Models;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace FenviVia.ViewModel
{
    public class HistorialClinicoViewModel : VellaroViewModelBase
    {
        PermisosHistorialClinico _permisos;
        string _Uusername, _Ucorreo;
        public PermisosHistorialClinico Permisos
        {
            get { return _permisos; }
            set { _permisos = value; RaisePropertyChanged(nameof(Permisos)); }
        }

        public string Uusername
        {
            get { return _Uusername; }
            set { _Uusername = value; RaisePropertyChanged(nameof(Uusername)); }
        }

        public HistorialClinicoViewModel()
        {
            // Gives bindings a default object before Buscar has run or when it fails.
            Permisos = new PermisosHistorialClinico();
        }

        public async Task Buscar()
        {
            // A call made while a request is pending returns at once instead of sending a second
            // request.
            if (!IsLoading)
            {
                IsLoading = true;
                var model = new HistorialClinicoModel();
                var result = await model.GetAsync();
                Device.BeginInvokeOnMainThread(async () =>
                {
                    if (result.Error)
                    {
                        await Application.Current.MainPage.DisplayAlert("Error", result.ErrorDescription, "OK");
                        IsLoading = false;
                    }
                    else
                    {
                        // Replaced only on success, so a failed load keeps the previous
                        // permissions.
                        Permisos = result.Result;
                    }
                    IsLoading = false;
                });
            }
        }
    }
}
