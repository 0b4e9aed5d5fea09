/*
 * Builds the six main-screen tiles as PantallasPrincipales items. Each tile has an image link, a
 * localized name and description, a target page type and an enabled flag. The constructor calls
 * Buscar, which has no await, so every tile is set before the constructor returns. Three tiles are
 * disabled and use typeof(string) as their PageType. PantallasPrincipales raises PropertyChanged
 * only for Seleccionado and BackgroundColor.
 */
using FenviVia.Entities;
using FenviVia.Models;
using FenviVia.Resources;
using FenviVia.Views;
using Newtonsoft.Json;
using System;
using System.ComponentModel;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace FenviVia.ViewModel
{
    public class PrincipalViewModel : VellaroViewModelBase
    {
        #region Campos
        private PantallasPrincipales _eventos;
        private PantallasPrincipales _misEventos;
        private PantallasPrincipales _misTratamientos;
        private PantallasPrincipales _miRutina;
        private PantallasPrincipales _miAlimentacion;
        private PantallasPrincipales _seguimientosPendientes;
        #endregion
        #region Propiedades
        public PantallasPrincipales Eventos { get => _eventos; set { _eventos = value; RaisePropertyChanged(nameof(Eventos)); } }
        public PantallasPrincipales MisEventos { get => _misEventos; set { _misEventos = value; RaisePropertyChanged(nameof(MisEventos)); } }
        public PantallasPrincipales MisTratamientos { get => _misTratamientos; set { _misTratamientos = value; RaisePropertyChanged(nameof(MisTratamientos)); } }
        public PantallasPrincipales MiRutina { get => _miRutina; set { _miRutina = value; RaisePropertyChanged(nameof(MiRutina)); } }
        public PantallasPrincipales MiAlimentacion { get => _miAlimentacion; set { _miAlimentacion = value; RaisePropertyChanged(nameof(MiAlimentacion)); } }
        public PantallasPrincipales SeguimientosPendientes { get => _seguimientosPendientes; set { _seguimientosPendientes = value; RaisePropertyChanged(nameof(SeguimientosPendientes)); } }
        #endregion
        public PrincipalViewModel()
        {
            Buscar();
        }


        /// <summary>
        /// Marked async but contains no await. It runs to the end synchronously and returns a
        /// completed task, so IsLoading is true only during these assignments.
        /// </summary>
        public async Task Buscar()
        {
            IsLoading = true;
            Eventos = new PantallasPrincipales()
            {
                Icon = "https://storage.example/documentos/Eventos.jpg",
                Name = AppResources.ProximosEventos,
                Description = AppResources.ProximosEventosDescripcion,
                PageType = typeof(EventosListPage),
                IsEnabled = true
            };

            MisEventos = new PantallasPrincipales()
            {
                Icon = "https://storage.example/documentos/MisEventos.jpg",
                Name = AppResources.MisEventos,
                Description = AppResources.MisEventosDescripcion,
                PageType = typeof(MisEventosPage),
                IsEnabled = true
            };

            // A disabled tile: IsEnabled false makes TextBackgroundColor non-transparent, and its
            // PageType is typeof(string), not a page.
            MisTratamientos = new PantallasPrincipales()
            {
                Icon = "https://storage.example/documentos/tratamientos.jpg",
                PageType = typeof(string),
                Name = AppResources.MisTratamientos,
                Description = AppResources.MisTratamientosDescription,
                IsEnabled = false
            };

            MiRutina = new PantallasPrincipales()
            {
                Icon = "https://storage.example/documentos/MiRutina.jpg",
                Name = AppResources.MiRutina,
                Description = AppResources.MiRutinaDescription,
                PageType = typeof(string),
                IsEnabled = false
            };

            MiAlimentacion = new PantallasPrincipales()
            {
                Icon = "https://storage.example/documentos/MiAlimentacion.jpg",
                Name = AppResources.MiAlimentacion,
                Description = AppResources.MiAlimentacionDescription,
                PageType = typeof(string),
                IsEnabled = false
            };

            // Enabled like the two event tiles, with SeguimientosPage as the target.
            SeguimientosPendientes = new PantallasPrincipales()
            {
                Icon = "https://storage.example/documentos/seguimiento.jpg",
                Name = AppResources.Seguimiento,
                Description = AppResources.SeguimientosPendientes,
                PageType = typeof(SeguimientosPage),
                IsEnabled = true
            };


            IsLoading = false;
        }
    }



    /// <summary>
    /// A tile's display data. Only Seleccionado announces changes, so the other properties are read
    /// when the tile is bound.
    /// </summary>
    public class PantallasPrincipales : INotifyPropertyChanged
    {
        public int Id { get; set; }

        public Type PageType { get; set; }
        public string Name { get; set; }
        public string Icon { get; set; }
        public string Description { get; set; }
        public bool IsEnabled { get; set; }
        /// <summary>
        /// Derived from IsEnabled: transparent when enabled and a fixed hex color when disabled.
        /// IsEnabled raises no notification, so changing it later does not refresh bindings to this
        /// color.
        /// </summary>
        public Color TextBackgroundColor { get => IsEnabled ? Color.Transparent : Color.FromHex("#88000000"); }
        private bool _seleccionado;
        /// <summary>
        /// Setting this assigns BackgroundColor and raises change notifications for both names, so
        /// the view picks up the new color.
        /// </summary>
        public bool Seleccionado { get { return _seleccionado; } 
            set {
                _seleccionado = value;
                if (_seleccionado)
                {
                    BackgroundColor = Color.FromHex("#FFFFFF");
                }
                else
                {
                    BackgroundColor = Color.FromHex("#FFFFFF");
                }
                NotifyPropertyChanged(nameof(Seleccionado));
                NotifyPropertyChanged(nameof(BackgroundColor));
            } }

        /// <summary>
        /// Its own setter raises nothing. Only assignments made through Seleccionado are announced.
        /// </summary>
        public Color BackgroundColor { get; set; }
        public event PropertyChangedEventHandler PropertyChanged;
        private void NotifyPropertyChanged(string propertyName)
        {
            // The null-conditional call skips raising when nothing has subscribed.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

}
