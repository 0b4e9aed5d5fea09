/*
 * Loads the stored billing data, lets the page edit it and saves it back. The expiry value travels
 * as one slash-joined string, fechavencimiento, while the page edits its two halves, Fecha1 and
 * Fecha2. Buscar splits the string after loading, and Guardar joins the halves again before
 * posting.
 */
using FenviVia.Entities;
using FenviVia.Models;
using FenviVia.Resources;
using GalaSoft.MvvmLight.Command;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace FenviVia.ViewModel
{
    public class DatosFacturacionViewModel : VellaroViewModelBase
    {
        private DatosFacturacion _datosFacturacion;

        public DatosFacturacion DatosFacturacion
        {
            get
            {
                return _datosFacturacion;
            }
            set
            {
                _datosFacturacion = value;
                RaisePropertyChanged("DatosFacturacion");
            }
        }

        public DatosFacturacionViewModel()
        {
            DatosFacturacion = new DatosFacturacion();
            Buscar();
        }

        public async Task Buscar()
        {
            IsLoading = true;
            DatosFacturacionModel model = new DatosFacturacionModel();
            var b = await model.GetAsync();
            var result = b as RootObject<DatosFacturacion>;
            Device.BeginInvokeOnMainThread(async () =>
            {
                if (result.Error)
                {
                    await App.Current.MainPage.DisplayAlert("Error", result.ErrorDescription, "OK");
                }
                else
                {
                    // The string must contain at least one '/', because f[1] is read. For "A/B",
                    // Fecha1 is "A" and Fecha2 is "B"; any parts after a second slash are dropped.
                    string s = result.Result.fechavencimiento;
                    string[] f = s.Split('/');
                    result.Result.Fecha1 = f[0];
                    result.Result.Fecha2 = f[1];
                    DatosFacturacion = result.Result;
                }
                IsLoading = false;
            });
        }

        public async Task Guardar()
        {
            IsLoading = true;
            DatosFacturacionModel model = new DatosFacturacionModel();
            // Joining first means edits to Fecha1 or Fecha2 reach the server whatever
            // fechavencimiento held before; "A" and "B" give "A/B".
            DatosFacturacion.fechavencimiento = DatosFacturacion.Fecha1 +
                "/" +
                DatosFacturacion.Fecha2;
            var result = await model.PostAsync(DatosFacturacion);
            // Unlike Buscar, Guardar shows its alerts directly instead of through
            // Device.BeginInvokeOnMainThread.
            if (result.Error)
            {
                await App.Current.MainPage.DisplayAlert("Error", result.ErrorDescription, "OK");
            }
            else
            {
                await App.Current.MainPage.DisplayAlert("Info", AppResources.GuardadoExito, "OK");
            }
            IsLoading = false;
        }

        public RelayCommand GuardarCommand
        {
            get
            {
                return new RelayCommand(async () =>
                {
                    await Guardar();
                });
            }
        }
    }
}
