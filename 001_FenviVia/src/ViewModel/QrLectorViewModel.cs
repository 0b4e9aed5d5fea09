/*
 * Drives a QR check-in screen through a three-level chain: events load at construction, venues
 * load for SelectedEvento, sessions load for SelectedSede, and EnterCode posts a scanned code
 * against the chosen venue and optional session. Each step reads the selection made from the
 * previous step's list, so the view must set SelectedEvento before BuscarSedes and SelectedSede
 * before BuscarSesiones. Failures are shown as alerts. Results reach the view through the list
 * properties, Registro and change notifications. IsLoading is set before each server call and
 * cleared after it.
 */
using FenviVia.Entities;
using FenviVia.Models;
using FenviVia.Resources;
using GalaSoft.MvvmLight.Command;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace FenviVia.ViewModel
{
    public class QrLectorViewModel : VellaroViewModelBase
    {
        /// <summary>
        /// These are plain lists, so adding items raises no notification by itself; each loader
        /// raises the property name after filling its list.
        /// </summary>
        private List<LectorCatalogo> _eventos;
        private List<LectorCatalogo> _sedes;
        private List<LectorCatalogo> _sesiones;
        private LectorCatalogo _selectedEvento;
        private LectorCatalogo _selectedSede;
        private LectorCatalogo _selectedSesion;


        public List<LectorCatalogo> Eventos
        {
            get
            {
                return _eventos;
            }
            set
            {
                _eventos = value;
                RaisePropertyChanged("Eventos");
            }
        }

        public List<LectorCatalogo> Sedes
        {
            get
            {
                return _sedes;
            }
            set
            {
                _sedes = value;
                RaisePropertyChanged("Sedes");
            }
        }

        public List<LectorCatalogo> Sesiones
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

        public LectorCatalogo SelectedEvento
        {
            get
            {
                return _selectedEvento;
            }
            set
            {
                _selectedEvento = value;
                RaisePropertyChanged("SelectedEvento");
            }
        }

        public LectorCatalogo SelectedSede
        {
            get
            {
                return _selectedSede;
            }
            set
            {
                _selectedSede = value;
                RaisePropertyChanged("SelectedSede");
            }
        }

        public LectorCatalogo SelectedSesion
        {
            get
            {
                return _selectedSesion;
            }
            set
            {
                _selectedSesion = value;
                RaisePropertyChanged("SelectedSesion");
            }
        }

        /// <summary>
        /// Holds the record returned by the last successful EnterCode. It raises no notification of
        /// its own, so listeners learn of it through CodigoCorrecto.
        /// </summary>
        public Registro Registro { get; set; }

        public QrLectorViewModel()
        {
            // The lists are created before the first load so the loaders can add into them without
            // null checks.
            Eventos= new List<LectorCatalogo>();
            Sedes = new List<LectorCatalogo>();
            Sesiones= new List<LectorCatalogo>();
            // Started without awaiting, so construction finishes while events are still loading.
            BuscarEventos();
        }

        public async Task BuscarEventos()
        {
            IsLoading = true;
            var model = new QrLectorModel();
            // The second argument is 1 here, 2 in BuscarSedes and 3 in BuscarSesiones, each paired
            // with the parent id, which is 0 at this top level.
            var result = await model.GetAsync(0, 1);
            if (result.Error)
            {
                await Application.Current.MainPage.DisplayAlert("Error", result.ErrorDescription, "OK");
            }
            else
            {
                // Appends without clearing, so each call adds onto whatever Eventos already holds.
                foreach (var evento in result.Result)
                {
                    Eventos.Add(evento);
                }
                RaisePropertyChanged("Eventos");
            }
            IsLoading = false;
        }

        /// <summary>
        /// Needs SelectedEvento set first; with it null the Id access throws. The event's venues
        /// replace the earlier ones.
        /// </summary>
        public async Task BuscarSedes()
        {
            IsLoading = true;
            var model = new QrLectorModel();
            var result = await model.GetAsync(SelectedEvento.Id, 2);
            if (result.Error)
            {
                await Application.Current.MainPage.DisplayAlert("Error", result.ErrorDescription, "OK");
            }
            else
            {
                // Clearing happens only on success, so a failed call leaves the previous venues in
                // place.
                Sedes.Clear();
                foreach (var sede in result.Result)
                {
                    Sedes.Add(sede);
                }
                RaisePropertyChanged("Sedes");
            }
            IsLoading = false;
        }

        public async Task BuscarSesiones()
        {
            IsLoading = true;
            var model = new QrLectorModel();
            // SelectedSede must be set; a null selection throws here before any request is made.
            var result = await model.GetAsync(SelectedSede.Id, 3);
            if (result.Error)
            {
                await Application.Current.MainPage.DisplayAlert("Error", result.ErrorDescription, "OK");
                // Raised after the alert under a name with no property in this class, so only
                // views listening for CloseError react to it.
                RaisePropertyChanged("CloseError");
            }
            else
            {
                // Cleared only on success; a failed call leaves the previous sessions in place.
                Sesiones.Clear();
                foreach (var sesion in result.Result)
                {
                    Sesiones.Add(sesion);
                }
                RaisePropertyChanged("Sesiones");
            }
            IsLoading = false;
        }

        public async Task EnterCode(string str)
        {
            // Tabs, line feeds and carriage returns are stripped from the scanned text, e.g.
            // "AB12\r\n" becomes "AB12".
            str = str.Replace("\t", "");
            str = str.Replace("\n", "");
            str = str.Replace("\r", "");
            str = str.Replace(Environment.NewLine, "");
            // The venue is checked after cleaning, and its alert comes before IsLoading is set, so
            // a missing venue never shows the loading state.
            if (SelectedSede == null)
            {
                await Application.Current.MainPage.DisplayAlert("Error", AppResources.DebeSeleccionarUnaSede, "OK");
                return;
            }
            IsLoading = true;
            var model = new QrLectorModel();
            // The session is optional: with no SelectedSesion the code is posted with session 0.
            var result = await model.PostAsync(str, SelectedSede.Id, SelectedSesion?.Id ?? 0);
            if (result.Error)
            {
                await Application.Current.MainPage.DisplayAlert("Error", result.ErrorDescription, "OK");
            }
            else
            {
                // Registro is set before CodigoCorrecto is raised, so a listener that reads it on
                // that notification sees the new record.
                Registro = result.Result;
                RaisePropertyChanged("CodigoCorrecto");
            }
            IsLoading = false;
        }
    }
}
