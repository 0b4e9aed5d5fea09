/*
 * Loads the user's events, as SedeDetail items from SedesModel.GetMisEventosAsync, once at
 * construction and appends them to Eventos. An empty successful result sets MyEvents before the
 * main-thread step. That step shows an error alert or adds the items in the order received, and
 * then clears IsLoading.
 */
using FenviVia.Entities;
using FenviVia.Models;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Forms;
namespace FenviVia.ViewModel
{
    public class MisEventosViewModel : VellaroViewModelBase
    {
        /// <summary>
        /// Backs MyEvents; it stays false until a load comes back empty.
        /// </summary>
        bool _myEvents;
        ObservableCollection<SedeDetail> _eventos;
        public ObservableCollection<SedeDetail> Eventos
        {
            get { return _eventos; }
            set { _eventos = value; RaisePropertyChanged(nameof(Eventos)); }
        }

        public bool MyEvents
        {
            get { return _myEvents; }
            set { _myEvents = value; RaisePropertyChanged(nameof(MyEvents)); }
        }

        public MisEventosViewModel()
        {
            // Created before Buscar so the add loop has a collection; later loads append to it
            // rather than replace it.
            Eventos =
                new ObservableCollection<SedeDetail>();
            Buscar();
        }

        public async Task Buscar()
        {
            IsLoading = true;
            var model = new SedesModel();
            var result = await model.GetMisEventosAsync();
            // An empty result sets MyEvents to true for the "no events" state. Result is read
            // only when Error is not set.
            if (!result.Error && result.Result.Count == 0)
            {
                MyEvents = true;
                IsLoading = false;
            }

            // The alert and the collection updates run on the main thread; with an empty list the
            // loop adds nothing and IsLoading is cleared a second time.
            Device.BeginInvokeOnMainThread(async () =>
            {

                if (result.Error)
                    await Application.Current.MainPage.DisplayAlert("Error", result.ErrorDescription, "OK");
                else
                {
                    foreach (var item in result.Result)
                    {
                        Eventos.Add(item);
                    }
                }
                IsLoading = false;
            });

        }
    }
}
