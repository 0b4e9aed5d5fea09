/*
 * Loads the items of one chart entry into SeguimientoItems for display. The constructor picks the
 * source: SeguimientosOrganizacionModel when readOnly is set and a user id is given, otherwise
 * SeguimientosModel. Both loaders replace the collection, fetch the items, then add them on the
 * main thread, skipping items whose ValorConfiguracion is exactly empty.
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
    public class SeguimientoViewModel : VellaroViewModelBase
    {
        private ObservableCollection<ChartEntryItem> _seguimientoItems;
        private long _idChartEntry;
        /// <summary>
        /// A public field rather than a property, so setting it later raises no notification.
        /// </summary>
        public bool ReadOnly;
        private long idUser;

        public ObservableCollection<ChartEntryItem> SeguimientoItems
        {
            get
            {
                return _seguimientoItems;
            }
            set
            {
                _seguimientoItems = value;
                RaisePropertyChanged("SeguimientoItems");
            }
        }

        public SeguimientoViewModel(long idChartEntry, long idUser = 0, bool readOnly = false)
        {
            _idChartEntry = idChartEntry;
            SeguimientoItems = new ObservableCollection<ChartEntryItem>();
            ReadOnly = readOnly;
            this.idUser = idUser;
            // Example: readOnly true with idUser 0 still goes to Buscar. Neither loader is
            // awaited.
            if(readOnly && idUser != 0)
            {
                BuscarReadOnly();
            }
            else
            {
                Buscar();
            }
        }

        public async Task Buscar()
        {
            IsLoading = true;
            // A new collection is assigned so the view rebinds to an empty list before results
            // arrive.
            SeguimientoItems = new ObservableCollection<ChartEntryItem>();
            var model = new SeguimientosModel();
            var result = await model.GetAsync(_idChartEntry);
            // Items are added on the main thread because the bound ObservableCollection drives the
            // UI. Buscar's task completes once this callback is queued, before the items appear.
            Device.BeginInvokeOnMainThread(async () =>
            {
                if (result.Error)
                {
                    await Application.Current.MainPage.DisplayAlert("Error", result.ErrorDescription, "Ok");
                }
                else
                {
                    // Only exact empty strings are filtered out; items whose ValorConfiguracion is
                    // null are kept.
                    foreach (var item in result.Result.Where(x => x.ValorConfiguracion != ""))
                    {
                        SeguimientoItems.Add(item);
                    }
                }
                // IsLoading is cleared inside the queued callback, so it stays true until the
                // items are in.
                IsLoading = false;
            });

        }

        public async Task BuscarReadOnly()
        {
            IsLoading = true;
            SeguimientoItems = new ObservableCollection<ChartEntryItem>();
            var model = new SeguimientosOrganizacionModel();
            // Passes the chart-entry id together with the id of the user being viewed.
            var result = await model.GetAsync(_idChartEntry, idUser);
            Device.BeginInvokeOnMainThread(async () =>
            {
                if (result.Error)
                {
                    await Application.Current.MainPage.DisplayAlert("Error", result.ErrorDescription, "Ok");
                }
                else
                {
                    foreach (var item in result.Result.Where(x => x.ValorConfiguracion != ""))
                    {
                        SeguimientoItems.Add(item);
                    }
                }
                IsLoading = false;
            });

        }
    }
}
