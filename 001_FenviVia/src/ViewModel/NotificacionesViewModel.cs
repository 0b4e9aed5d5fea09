/*
 * Pages through the user's notifications, keeps pushed ones at the top, and clears the unread
 * count once a page has been read. Pagina is the next page to request and TotalPages is the count
 * from the last response; page 0 starts over with a new collection. Buscar fetches only while
 * Pagina is zero or below TotalPages, and only when no request is pending. BuscarCommand and
 * Archivar both go back to page 0 before reloading.
 */
using FenviVia.Entities;
using FenviVia.Models;
using FenviVia.Resources;
using GalaSoft.MvvmLight.Command;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace FenviVia.ViewModel
{
    public class NotificacionesViewModel : VellaroViewModelBase
    {
        /// <summary>
        /// Replaced rather than cleared on a reset, so bindings pick up the new instance through
        /// the property change.
        /// </summary>
        ObservableCollection<Notificacion> _notificaciones;
        bool _sinNotificaciones;
        int _pagina;

        public ObservableCollection<Notificacion> Notificaciones
        {
            get { return _notificaciones; }
            set { _notificaciones = value; RaisePropertyChanged(nameof(Notificaciones)); }
        }

        public bool SinNotificaciones
        {
            get { return _sinNotificaciones; }
            set { _sinNotificaciones = value; RaisePropertyChanged(nameof(SinNotificaciones)); }
        }

        public int Pagina
        {
            get { return _pagina; }
            set { _pagina = value; RaisePropertyChanged(nameof(Pagina)); }
        }

        public int TotalPages { get; set; }

        public NotificacionesViewModel()
        {
            Notificaciones = new ObservableCollection<Notificacion>();
            // Starts true, so the empty state shows until the first page or a push arrives.
            SinNotificaciones = true;
            Pagina = 0;
            TotalPages = 0;

            // A push that arrives while the app runs (NotificationMessageService) goes on top of
            // the list.
            MessagingCenter.Subscribe<App, Notificacion>(this, "HubNotification", (sender, notificacion) =>
            {
                Notificaciones.Insert(0, notificacion);
                SinNotificaciones = false;
            });
        }

        public async Task Buscar()
        {
            // Page 0 starts over: the old list is swapped for a new empty one and the page count
            // is zeroed.
            if (Pagina == 0)
            {
                TotalPages = 0;
                Notificaciones = new ObservableCollection<Notificacion>();
            }
            // Example: after page 0 returns TotalPages 3, Pagina is 1; the next calls fetch pages
            // 1 and 2, and once Pagina reaches 3 it is no longer below 3, so nothing more is
            // requested.
            if (Pagina < TotalPages || Pagina == 0)
            {
                // A call made while a page is loading returns without fetching and is not queued.
                if (!IsLoading)
                {
                    IsLoading = true;
                    var model = new NotificacionesModel();
                    var result = await model.GetListAsync(Pagina);
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        if (result.Error)
                        {
                            await Application.Current.MainPage.DisplayAlert("Error", result.ErrorDescription, "OK");
                            SinNotificaciones = true;
                        }
                        else
                        {
                            // A successful read clears the app badge, zeroes the stored count and
                            // sends "Notificaciones" so other subscribers can refresh.
                            Plugin.Badge.CrossBadge.Current.ClearBadge();
                            Settings.Notificaciones = 0;
                            MessagingCenter.Send<App>((App)Application.Current, "Notificaciones");
                            // Based only on the page just received, so an empty later page sets it
                            // true even while earlier pages are still listed.
                            SinNotificaciones = !result.Result.Any();
                            foreach (var item in result.Result)
                            {
                                Notificaciones.Add(item);
                            }

                            TotalPages = result.TotalPages;
                            // Advanced only on success, so a failed page is requested again on the
                            // next call.
                            Pagina++;
                            // Adding items does not raise a change for the property itself, so it
                            // is raised here by hand.
                            RaisePropertyChanged(nameof(Notificaciones));
                        }
                        IsLoading = false;
                    });

                }
            }
        }

        public RelayCommand BuscarCommand
        {
            get
            {
                return new RelayCommand(async () =>
                {
                    Notificaciones = new ObservableCollection<Notificacion>();
                    Pagina = 0;
                    TotalPages = 0;
                    await Buscar();
                });
            }
        }

        public async Task Archivar(long idNotificacion)
        {
            IsLoading = true;
            var model = new NotificacionesModel();
            var result = await model.DeleteAsync(idNotificacion);
            if (result.Error)
            {
                await Application.Current.MainPage.DisplayAlert(AppResources.Error, result.ErrorDescription, AppResources.Ok);
                IsLoading = false;
            }
            else
            {
                IsLoading = false;
                // Back to the first page, so the list is loaded again without the archived one.
                Pagina = 0;
                // Not awaited, so Archivar completes before the reload does; IsLoading was cleared
                // just above, which lets the reload pass Buscar's pending-request check.
                Buscar();
            }

        }
    }
}
