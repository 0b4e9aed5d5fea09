/*
 * Loads an event and lets the user post a rating for it. The constructor stores the event id,
 * creates an empty Calificacion for the page to fill and starts Buscar, which builds Data from the
 * event details on the main thread. Calificar then copies the event id from Data onto the rating
 * and posts it, setting Close to true on success so the page can react.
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
    public class CalificarEventoViewModel : VellaroViewModelBase
    {
        private CalificacionData _data;
        private Calificacion _calificacion;
        private bool _close;
        /// <summary>
        /// Event id given to the constructor; Buscar reads it for the request and copies it into
        /// Data.
        /// </summary>
        private long IdEvento;
        public CalificacionData Data
        {
            get
            {
                return _data;
            }
            set
            {
                _data = value;
                RaisePropertyChanged("Data");
            }
        }

        public Calificacion Calificacion
        {
            get
            {
                return _calificacion;
            }
            set
            {
                _calificacion = value;
                RaisePropertyChanged("Calificacion");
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

        public CalificarEventoViewModel(long idEvento)
        {
            IdEvento = idEvento;
            Calificacion = new Calificacion();
            Buscar();
        }

        public async Task Buscar()
        {
            IsLoading = true;
            EventosModel model = new EventosModel();
            var b = await model.GetAsync(IdEvento);
            var result = b as RootObject<EventoDetail>;
            Device.BeginInvokeOnMainThread(async () =>
            {
                if (result.Error)
                {
                    await App.Current.MainPage.DisplayAlert("Error", result.ErrorDescription, "OK");
                }
                else
                {
                    Data = new CalificacionData();
                    Data.IdEvento = IdEvento;
                    Data.Nombre = result.Result.Nombre;
                    Data.Detalle = result.Result.Descripcion;
                    // Foto takes the first non-blank of Foto1, Foto2 and Foto3, checked in that
                    // order, and is the empty string when all three are blank. For example, a
                    // blank Foto1 and a set Foto2 give Foto2.
                    if (!string.IsNullOrWhiteSpace(result.Result.Foto1))
                    {
                        Data.Foto = result.Result.Foto1;
                    }
                    else if (!string.IsNullOrWhiteSpace(result.Result.Foto2))
                    {
                        Data.Foto = result.Result.Foto2;
                    }
                    else if (!string.IsNullOrWhiteSpace(result.Result.Foto3))
                    {
                        Data.Foto = result.Result.Foto3;
                    }
                    else
                    {
                        Data.Foto = string.Empty;
                    }
                    // Data was announced while still empty; the page reads it again now it is filled.
                    RaisePropertyChanged("Data");
                }
                IsLoading = false;
            });
        }

        public async Task Calificar()
        {
            // Data is set only by a successful Buscar. Before that, or after it failed, nothing
            // is posted.
            if (Data == null)
            {
                return;
            }
            IsLoading = true;
            CalificacionesModel model = new CalificacionesModel();
            // The id is taken from Data, which Buscar filled from IdEvento, so the posted rating
            // always carries the loaded event's id whatever the page put there.
            Calificacion.IdEvento = Data.IdEvento;
            var b = await model.PostAsync(Calificacion);
            var result = b as RootObject<bool>;
            Device.BeginInvokeOnMainThread(async () =>
            {
                if (result.Error)
                {
                    await App.Current.MainPage.DisplayAlert("Error", result.ErrorDescription, "OK");
                }
                else
                {
                    // Close changes only on a successful post; on error it stays false and the
                    // page stays open.
                    Close = true;
                }
                IsLoading = false;
            });
        }

        /// <summary>
        /// Each read builds a new command that starts Calificar without awaiting it; IsLoading, set
        /// inside Calificar, is what shows that the post is running.
        /// </summary>
        public RelayCommand CalificarCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    Calificar();
                });
            }
        }
    }
}
