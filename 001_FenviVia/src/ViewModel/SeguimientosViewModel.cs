/*
 * Loads the current user's chart entries into Seguimientos once, at construction, and sets
 * HasSeguimientos from the result. It updates the collection directly after the await, with no
 * main-thread dispatch, and keeps the server's order.
 */
using FenviVia.Entities;
using FenviVia.Models;
using GalaSoft.MvvmLight.Command;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace FenviVia.ViewModel
{
    public class SeguimientosViewModel : VellaroViewModelBase
    {
        private ObservableCollection<ChartEntry> _seguimientos;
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

        public SeguimientosViewModel()
        {
            Seguimientos = new ObservableCollection<ChartEntry>();
            HasSeguimientos = false;
            // Started without awaiting, so the collection fills after the constructor returns.
            Buscar();
        }

        public async Task Buscar()
        {
            IsLoading = true;
            var model = new SeguimientosModel();
            var result = await model.GetAsync();
            if (result.Error)
            {
                await Application.Current.MainPage.DisplayAlert("Error", result.ErrorDescription, "Ok");
                // An error leaves the list empty and HasSeguimientos false.
                HasSeguimientos = false;
            }
            else
            {
                foreach (var seguimiento in result.Result)
                {
                    Seguimientos.Add(seguimiento);
                }
                // True only when at least one entry was added; an empty result leaves it false.
                HasSeguimientos = Seguimientos.Count > 0;
            }
            IsLoading = false;
        }
    }
}
