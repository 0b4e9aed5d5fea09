/*
 * Loads the doctors for one event into an observable list that the page binds to. The constructor
 * starts Buscar without awaiting it, so the list exists but stays empty until the request returns.
 * Results are added on the main thread, and IsLoading from the base class marks the busy period.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using FenviVia.Entities;
using FenviVia.Models;
using Xamarin.Forms;

namespace FenviVia.ViewModel
{
    public class BusquedaMedicosViewModel : VellaroViewModelBase
    {
        private ObservableCollection<Medico> _medicos;
        private Medico _medicoSelected;
        public ObservableCollection<Medico> Medicos
        {
            get { return _medicos; }
            set
            {
                _medicos = value;
                RaisePropertyChanged("Medicos");
            }
        }

        public Medico MedicoSelected
        {
            get
            {
                return _medicoSelected;
            }
            set
            {
                _medicoSelected = value;
                RaisePropertyChanged("MedicoSelected");
            }
        }

        public BusquedaMedicosViewModel(long idEvento)
        {
            Medicos = new ObservableCollection<Medico>();
            Buscar(idEvento);
        }

        /// <summary>
        /// Replaces Medicos with a fresh collection before the request, so a repeated call never
        /// appends to old results. An error is shown as an alert and leaves the list empty.
        /// </summary>
        public async Task Buscar(long idEvento)
        {
            IsLoading = true;
            Medicos = new ObservableCollection<Medico>();
            BuscarMedicosModel model = new BuscarMedicosModel();
            var b = await model.GetAsync(idEvento);
            var result = b as RootObject<List<Medico>>;
            Device.BeginInvokeOnMainThread(async () =>
            {
                if (result.Error)
                {
                    await App.Current.MainPage.DisplayAlert("Error", result.ErrorDescription, "OK");
                }
                else
                {
                    foreach (var medico in result.Result)
                    {
                        Medicos.Add(medico);
                    }
                    // On success one more entry, with IdMedico 0 and an empty Nombre, is appended,
                    // so the list ends with it even when the server returned no doctors.
                    Medicos.Add(new Medico { IdMedico = 0, Nombre=string.Empty });
                }
                IsLoading = false;
            });
        }
    }
}
