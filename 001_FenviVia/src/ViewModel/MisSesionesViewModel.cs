/*
 * Loads the user's sessions from MisSesionesModel.GetListAsync once, at construction, and appends
 * them to MisSesiones on the main thread, or shows the error description in an alert. No flag is
 * set for an empty result, unlike the favourites and events view models.
 */
using FenviVia.Entities;
using FenviVia.Models;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace FenviVia.ViewModel
{
    public class MisSesionesViewModel : VellaroViewModelBase
    {
        ObservableCollection<SesionDetail> _misSesiones;
        public ObservableCollection<SesionDetail> MisSesiones
        {
            get { return _misSesiones; }
            set { _misSesiones = value; RaisePropertyChanged(nameof(MisSesiones)); }
        }

        public MisSesionesViewModel()
        {
            MisSesiones = new ObservableCollection<SesionDetail>();
            Buscar();
        }

        public async Task Buscar()
        {
            IsLoading = true;
            var model = new MisSesionesModel();
            var result = await model.GetListAsync();
            Device.BeginInvokeOnMainThread(async () =>
            {
                if (result.Error)
                    await Application.Current.MainPage.DisplayAlert("Error", result.ErrorDescription, "OK");
                else
                {
                    // Added in the order the model returns them; nothing is cleared first, so a
                    // repeated Buscar appends the same sessions again.
                    foreach (var item in result.Result)
                    {
                        MisSesiones.Add(item);
                    }
                }
                IsLoading = false;
            });
        }  
    }
}
