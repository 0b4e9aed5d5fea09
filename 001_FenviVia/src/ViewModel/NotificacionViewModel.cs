/*
 * Loads a single notification by the id given to the constructor, which starts Buscar without
 * awaiting it. NotificacionesModel.GetAsycn supplies the result; on the main thread an error shows
 * an alert and leaves Notificacion null, otherwise Notificacion is replaced.
 */
using FenviVia.Entities;
using FenviVia.Models;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace FenviVia.ViewModel
{
    public class NotificacionViewModel : VellaroViewModelBase
    {
        Notificacion _notificacion;
        /// <summary>
        /// Set once in the constructor and read only by Buscar.
        /// </summary>
        long IdNotificacion;

        public Notificacion Notificacion
        {
            get { return _notificacion; }
            set { _notificacion = value; RaisePropertyChanged(nameof(Notificacion)); }
        }

        public NotificacionViewModel(long idNotificacion)
        {
            IdNotificacion = idNotificacion;
            Buscar();
        }

        public async Task Buscar()
        {
            IsLoading = true;
            var model = new NotificacionesModel();
            var result = await model.GetAsycn(IdNotificacion);
            Device.BeginInvokeOnMainThread(async () =>
            {
                if (result.Error)
                    await Application.Current.MainPage.DisplayAlert("Error", result.ErrorDescription, "OK");
                else
                {
                    Notificacion = result.Result;
                }
                IsLoading = false;
            });
        }
    }
}
