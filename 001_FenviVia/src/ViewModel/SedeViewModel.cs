/*
 * Loads one sede with its sessions, searches its patients and posts the user's attendance choice,
 * exposing the results as bindable properties. The constructor starts Buscar without awaiting it.
 * Each of the three async methods sets IsLoading, awaits a model call, then moves back to the main
 * thread. There it either shows an alert with ErrorDescription or updates the bound data. Sesiones
 * is created once and filled in place, and RecargaSesiones is raised after the fill as a signal
 * that a page can react to.
 */
using FenviVia.Entities;
using FenviVia.Models;
using GalaSoft.MvvmLight.Command;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using System;
using System.Net.Http;
using Plugin.FilePicker.Abstractions;
using Plugin.FilePicker;
using Plugin.Settings.Abstractions;
using Plugin.Media.Abstractions;
using Newtonsoft.Json;
using Plugin.Media;
using Plugin.Badge;
using Newtonsoft.Json.Linq;
using PhoneNumbers;

namespace FenviVia.ViewModel
{
    public class SedeViewModel : VellaroViewModelBase
    {
        private SedeDetail _sede;
        private ObservableCollection<Sesiones> _sesiones;
        private ObservableCollection<Paciente> _pacientes;
        private string _stringBusqueda;

        private long IdSede { get; set; }

        public bool RecargaSesiones { get; set; }

        public SedeDetail Sede
        {
            get
            {
                return _sede;
            }
            set
            {
                _sede = value;
                RaisePropertyChanged("Sede");
            }
        }

        public ObservableCollection<Sesiones> Sesiones
        {
            get
            {
                return _sesiones;
            }
            set
            {
                _sesiones = value;
                RaisePropertyChanged("Sesiones");
            }
        }

        public ObservableCollection<Paciente> Pacientes
        {
            get
            {
                return _pacientes;
            }
            set
            {
                _pacientes = value;
                RaisePropertyChanged("Pacientes");
            }
        }

        public string StringBusqueda
        {
            get
            {
                return _stringBusqueda;
            }
            set
            {
                _stringBusqueda = value;
                RaisePropertyChanged("StringBusqueda");
            }
        }

        /// <summary>
        /// Buscar is started but not awaited, so the constructor returns before the sede arrives
        /// and Sede stays null until the main-thread callback runs.
        /// </summary>
        public SedeViewModel(long idSede)
        {
            IdSede = idSede;
            Sesiones = new ObservableCollection<Sesiones>();
            Buscar();
        }

        public async Task Buscar()
        {
            IsLoading = true;
            var model = new SedesModel();
            var result = await model.GetAsync(IdSede);
            Device.BeginInvokeOnMainThread(async () =>
            {
                if (result.Error)
                {
                    await Application.Current.MainPage.DisplayAlert("Error", result.ErrorDescription, "OK");
                }
                else
                {
                    Sede = result.Result;
                    // Appends without clearing, so the sessions from every successful Buscar call
                    // accumulate in the same Sesiones collection.
                    foreach (var sesion in Sede.Sesiones)
                    {
                        Sesiones.Add(sesion);
                    }
                    // The property's value itself is never changed here; the notification alone
                    // tells listeners that Sesiones has just been filled.
                    RaisePropertyChanged("RecargaSesiones");
                }
                IsLoading = false;
            });
        }

        public async Task BuscarPacientes(string busqueda)
        {
            IsLoading = true;
            // A fresh collection replaces the previous results before the request is sent, so a
            // bound list empties as soon as a search starts.
            Pacientes = new ObservableCollection<Paciente>();
            var model = new PacientesModel();
            var result = await model.GetListAsync(IdSede, busqueda);
            Device.BeginInvokeOnMainThread(async () =>
            {
                if (result.Error)
                {
                    await Application.Current.MainPage.DisplayAlert("Error", result.ErrorDescription, "OK");
                }
                else
                {
                    foreach (var paciente in result.Result)
                    {
                        Pacientes.Add(paciente);
                    }
                }
            });
            // Runs right after the results are queued to the main thread rather than after they
            // are added, unlike Buscar and Asistir.
            IsLoading = false;
        }

        public async Task Asistir()
        {
            IsLoading = true;
            var model = new SedesModel();
            // Sends the loaded sede's id and its current Asistira value, so Sede must already be
            // loaded because it is dereferenced directly.
            var result = await model.PostAsync(Sede.IdSede, Sede.Asistira);
            Device.BeginInvokeOnMainThread(async () =>
            {
                if (result.Error)
                {
                    await Application.Current.MainPage.DisplayAlert("Error", result.ErrorDescription, "OK");
                }
                // Cleared on both outcomes; a successful post shows nothing to the user.
                IsLoading = false;
            });
        }
    }
}
