/*
 * Lists the chart entries of one organization for a given user, newest first. The constructor
 * starts Buscar without awaiting it. Results are added on the main thread, and HasSeguimientos is
 * updated there for the view.
 */
using FenviVia.Entities;
using FenviVia.Models;
using GalaSoft.MvvmLight.Command;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using System.Linq;

namespace FenviVia.ViewModel
{
    public class SeguimientosOrganizacionViewModel : VellaroViewModelBase
    {
        private ObservableCollection<ChartEntry> _seguimientos;
        /// <summary>
        /// Starts false and changes only after the fetch has returned.
        /// </summary>
        private bool _hasSeguimientos;

        public ObservableCollection<ChartEntry> Seguimientos
        {
            get
            {
                return _seguimientos;
            }
            set
            {
                _seguimientos = value;
                RaisePropertyChanged("Seguimientos");
            }
        }

        public bool HasSeguimientos
        {
            get
            {
                return _hasSeguimientos;
            }
            set
            {
                _hasSeguimientos = value;
                RaisePropertyChanged("HasSeguimientos");
            }
        }

        public SeguimientosOrganizacionViewModel(int idOrganizacion, long idUser)
        {
            Seguimientos = new ObservableCollection<ChartEntry>();
            HasSeguimientos = false;
            Buscar(idOrganizacion, idUser);
        }

        public async Task Buscar(int idOrganizacion, long idUser)
        {
            IsLoading = true;
            var model = new SeguimientosOrganizacionModel();
            var result = await model.GetAsync(idOrganizacion, idUser);
            // The UI-bound collection and flags change only inside this main-thread callback. The
            // returned task ends once the callback is queued.
            Device.BeginInvokeOnMainThread(async () =>
            {
                if (result.Error)
                {
                    await Application.Current.MainPage.DisplayAlert("Error", result.ErrorDescription, "Ok");
                    // On error HasSeguimientos becomes true while the collection stays empty.
                    HasSeguimientos = true;
                }
                else
                {
                    // Sorted by Fecha, newest first: entries dated the 3rd and the 5th are listed
                    // as the 5th, then the 3rd. Items are appended to whatever the collection
                    // already holds.
                    foreach (var seguimiento in result.Result.OrderByDescending(x => x.Fecha))
                    {
                        Seguimientos.Add(seguimiento);
                    }
                    HasSeguimientos = Seguimientos.Count > 0;
                }
                IsLoading = false;
            });
            
        }
    }
}
