/*
 * Loads the list of events and shows it sorted by start, with SinEventos marking an empty result.
 * The constructor and BuscarCommand both call Buscar, which does nothing while IsLoading is true,
 * and otherwise replaces Eventos and fills it on the main thread.
 */
using FenviVia.Entities;
using FenviVia.Models;
using GalaSoft.MvvmLight.Command;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
namespace FenviVia.ViewModel
{
    public class EventosListViewModel : VellaroViewModelBase
    {
        private bool _sinEventos;
        private ObservableCollection<Eventos> _eventos;
        public ObservableCollection<Eventos> Eventos
        {
            get { return _eventos; }
            set
            {
                _eventos = value;
                RaisePropertyChanged("Eventos");
            }
        }

        public bool SinEventos
        {
            get
            {
                return _sinEventos;
            }
            set
            {
                _sinEventos = value;
                RaisePropertyChanged("SinEventos");
            }
        }

        public EventosListViewModel()
        {
            Eventos = new ObservableCollection<Eventos>();
            // SinEventos starts true and stays true until a non-empty result arrives.
            SinEventos = true;
            Buscar();
        }
        public async Task Buscar()
        {

            if (!IsLoading)
            {
                IsLoading = true;
                Eventos = new ObservableCollection<Eventos>();
                EventosModel model = new EventosModel();
                var b = await model.GetListAsync();
                var result = b as RootObject<System.Collections.Generic.List<Eventos>>;
                Device.BeginInvokeOnMainThread(async () =>
                {
                    if (result.Error)
                    {
                        await App.Current.MainPage.DisplayAlert("Error", result.ErrorDescription, "OK");
                        SinEventos = true;
                    }
                    else
                    {
                        // SinEventos reflects only the new result, so it is true for an empty list
                        // and also after an error.
                        SinEventos = !result.Result.Any();
                        // Events are added in ascending Inicio order, earliest first, whatever
                        // order the server sent them in.
                        foreach (var evento in result.Result.OrderBy(x => x.Inicio))
                        {
                            Eventos.Add(evento);
                        }
                    }
                });
                // IsLoading is cleared as soon as the main-thread work is queued, without waiting
                // for the alert or for the list to fill.
                IsLoading = false;
            }
        }
        public RelayCommand BuscarCommand
        {
            get
            {
                return new RelayCommand(async () =>
                {
                    Eventos = new ObservableCollection<Eventos>();
                    Buscar();
                });
            }
        }
    }
}
