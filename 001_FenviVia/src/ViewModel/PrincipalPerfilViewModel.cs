/*
 * Builds the profile menu as a list of SampleCategory entries, each pairing an icon, a localized
 * label and the page type to open. The constructor only creates an empty list, so Buscar must be
 * called to fill it. Which entries appear depends on Settings.TipoPersona and Settings.IdEstacion,
 * and the same four entries always end the list. Version and UserName are only stored and
 * announced here.
 */
using FenviVia.Models;
using FenviVia.Resources;
using FenviVia.Views;
using FenviVia.Views.Shared;
using GalaSoft.MvvmLight;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace FenviVia.ViewModel
{
    public class PrincipalPerfilViewModel : VellaroViewModelBase
    {
        #region Campos
        private ObservableCollection<SampleCategory> _pantallas;
        private SampleCategory _pantallaSeleccionada;
        private string _version;
        private string _userName;
        #endregion
        #region Propiedades
        public ObservableCollection<SampleCategory> Pantallas { get => _pantallas; set { _pantallas = value; RaisePropertyChanged(nameof(Pantallas)); } }
        public SampleCategory PantallaSeleccionada { get => _pantallaSeleccionada; set { _pantallaSeleccionada = value; RaisePropertyChanged(nameof(PantallaSeleccionada)); } }
        public string Version { get => _version; set { _version = value; RaisePropertyChanged(nameof(Version)); } }
        public string UserName { get => _userName; set { _userName = value; RaisePropertyChanged(nameof(UserName)); } }
        #endregion
        public PrincipalPerfilViewModel()
        {
            Pantallas = new ObservableCollection<SampleCategory>();
        }

        #region Metodos
        public async Task Buscar()
        {
            // Returns at once while IsLoading is true, so overlapping calls cannot build two menus
            // into the same list.
            if (IsLoading)
            {
                return;
            }
            IsLoading = true;
            // Replacing the collection instead of clearing it makes the setter notify bindings,
            // and entries from earlier calls do not pile up. Counting the entries below: a member
            // without a station gets 8 + 4 = 12, a member with a station gets 13, and the doctor
            // menu gets 1 + 4 = 5.
            Pantallas = new ObservableCollection<SampleCategory>();
            // Only the exact string "medico" gets the doctor menu, a single organizations entry.
            // Any other value, null included, gets the member entries.
            if (Entities.Settings.TipoPersona != "medico")
            {
                Pantallas.Add(new SampleCategory { Icon = Icon.FAUser, Name = AppResources.InformacionPersonal, Page = typeof(PerfilPage) });
                Pantallas.Add(new SampleCategory { Icon = Icon.FAWrench, Name = AppResources.Organizaciones, Page = typeof(HistorialPage) });
                Pantallas.Add(new SampleCategory { Icon = Icon.FAUserPlus, Name = AppResources.CuentasAsociadas, Page = typeof(CuentasAsociadas) });
                Pantallas.Add(new SampleCategory { Icon = Icon.FAMoney, Name = AppResources.DatosFacturacion, Page = typeof(DatosFacturacionPage) });
                Pantallas.Add(new SampleCategory { Icon = Icon.FAQuestion, Name = AppResources.VerCuestionarios, Page = typeof(PreguntasSocioPage) });
                Pantallas.Add(new SampleCategory { Icon = Icon.FAStarO, Name = AppResources.Favoritos, Page = typeof(FavoritosPage) });
                Pantallas.Add(new SampleCategory { Icon = Icon.FACalendarO, Name = AppResources.MisSesiones, Page = typeof(MisSesionesPage) });
                Pantallas.Add(new SampleCategory { Icon = Icon.FACheckSquare, Name = AppResources.CodigoAcceso, Page = typeof(CodigoAcceso) });
                // The check-in station is for the staff accounts the server gives a station to.
                if (Entities.Settings.IdEstacion != 0)
                    Pantallas.Add(new SampleCategory { Icon = Icon.FACamera, Name = AppResources.LectorQR, Page = typeof(QrLectorPage) });
            }
            else
                Pantallas.Add(new SampleCategory { Icon = Icon.FAPencil, Name = AppResources.Organizaciones, Page = typeof(OrganizacionesMedicoPage) });

            // These four entries close every menu, whatever the person type.
            Pantallas.Add(new SampleCategory { Icon = Icon.FALock, Name = AppResources.CambiarPasword, Page = typeof(ChangePasswordPage) });
            Pantallas.Add(new SampleCategory { Icon = Icon.FALaw, Name = AppResources.TerminosLower, Page = typeof(AvisoPrivacidadHealthPage) });
            Pantallas.Add(new SampleCategory { Icon = Icon.FAInfoCircle, Name = AppResources.AcercaDe, Page = typeof(AboutPage) });
            Pantallas.Add(new SampleCategory { Icon = Icon.FALock, Name = AppResources.CerrarSesion, Page = typeof(CerrarSesionPage) });
            IsLoading = false;
        }
        #endregion
    }
    /// <summary>
    /// One menu entry. Page holds a page type, not an instance; Icon holds one of the Icon values
    /// set in Buscar.
    /// </summary>
    public class SampleCategory
    {
        public string Name { get; set; }
        public string Icon { get; set; }
        public Type Page { get; set; }
    }
}
