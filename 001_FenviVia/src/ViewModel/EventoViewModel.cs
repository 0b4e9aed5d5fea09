/*
 * Loads one event by its id and exposes it, with its venues sorted by start, for binding. The
 * constructor stores the id, creates an empty Sedes collection and a blank EventoDetail, and then
 * starts Buscar without awaiting it, so the object is returned while the request is still running.
 * Buscar awaits EventosModel.GetAsync and then moves to the main thread, where it either shows an
 * error alert or replaces Evento and appends its venues.
 */
using FenviVia.Entities;
using FenviVia.Models;
using GalaSoft.MvvmLight.Command;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace FenviVia.ViewModel
{
    public class EventoViewModel : VellaroViewModelBase
    {
        /// <summary>
        /// The name the page listens for; it is raised when the page should react.
        /// </summary>
        public bool RecargaSedes { get; set; }

        /// <summary>
        /// Set once by the constructor and read by Buscar as the argument to EventosModel.GetAsync.
        /// </summary>
        long IdEvento;
        EventoDetail _evento;
        ObservableCollection<Entities.Sedes> _sedes;
        private Sedes _sedeSeleccionada;

        public Sedes SedeSeleccionada
        {
            get { return _sedeSeleccionada; }
            set { _sedeSeleccionada = value; RaisePropertyChanged(nameof(SedeSeleccionada)); }
        }

        public EventoDetail Evento
        {
            get { return _evento; }
            set { _evento = value; RaisePropertyChanged(nameof(Evento)); }
        }

        public ObservableCollection<Entities.Sedes> Sedes
        {
            get { return _sedes; }
            set { _sedes = value; RaisePropertyChanged(nameof(Sedes)); }
        }

        public EventoViewModel(long idEvento)
        {
            IdEvento = idEvento;
            // Created before Buscar runs so its loop has a collection to add to; Buscar appends to
            // this instance and never replaces it.
            Sedes = new ObservableCollection<Entities.Sedes>();
            // Gives bindings an object to read before the request returns.
            Evento = new EventoDetail();
            Buscar();
        }

        public async Task Buscar()
        {
            IsLoading = true;
            var model = new EventosModel();
            var result = await model.GetAsync(IdEvento);
            // The alert and the bound properties are touched on the main thread; the network call
            // itself has already completed by this point.
            Device.BeginInvokeOnMainThread(async () =>
            {
                if (result.Error)
                    await Application.Current.MainPage.DisplayAlert("Error", result.ErrorDescription, "OK");
                else
                {
                    Evento = result.Result;
                    if (Evento.Sedes != null)
                    {
                        // Sorted ascending by Inicio, so venues starting at 10:00 and 09:00 are
                        // added as 09:00, then 10:00. Sedes is appended to and not cleared, so a
                        // second Buscar call adds the venues again after the first set.
                        foreach (var item in Evento.Sedes.OrderBy(x => x.Inicio))
                        {
                            Sedes.Add(item);
                        }
                    }
                    // Raises RecargaSedes, so listeners can rebuild
                    // their venue views once all venues are added.
                    RaisePropertyChanged("RecargaSedes");
                }
                // Cleared on both paths; on error this happens only after the alert is dismissed.
                IsLoading = false;
            });
        }
    }
}
