/*
 * Shows which permissions a user has granted to one organization, plus that organization's privacy
 * notice. The constructor stores the organization id and starts Buscar, which requests the
 * permissions for that id and the full organization list, then fills Permisos and AvisoPrivacidad
 * on the main thread. IsConsulta ends up true when the request fails or no permissions come back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FenviVia.Entities;
using System.Collections.ObjectModel;
using GalaSoft.MvvmLight.Command;
using FenviVia.Models;
using System.Threading.Tasks;
using Xamarin.Forms;
using System.Timers;
using System.Security.Authentication;

namespace FenviVia.ViewModel
{
    public class PermisosOrganizacionViewModel : VellaroViewModelBase
    {
        ObservableCollection<Permiso> _permisos;
        public ObservableCollection<Permiso> Permisos
        {
            get { return _permisos; }
            set { _permisos = value; RaisePropertyChanged(() => Permisos); }
        }
        string _nombreOrganizacion;
        public string NombreOrganizacion
        {
            get { return _nombreOrganizacion; }
            set
            {
                _nombreOrganizacion = value;
                RaisePropertyChanged(() => NombreOrganizacion);
            }
        }
        string _avisoPrivacidad;
        public string AvisoPrivacidad
        {
            get { return _avisoPrivacidad; }
            set
            {
                _avisoPrivacidad = value;
                RaisePropertyChanged(() => AvisoPrivacidad);
            }
        }

        /// <summary>
        /// Id given to the constructor and used for both lookups; IdOrg exposes it to the page only
        /// after a successful load.
        /// </summary>
        private int IdOrganizacion { get; set; }
        List<IdsAndExtras> RespuestasAnt { get; }
        int _Id;
        public int IdOrg
        {
            get { return _Id; }
            set
            {
                _Id = value;
                RaisePropertyChanged(() => IdOrg);
            }
        }
        bool _isConsulta;
        public bool IsConsulta
        {
            get { return _isConsulta; }
            set
            {
                _isConsulta = value;
                RaisePropertyChanged(() => IsConsulta);
            }
        }
        ObservableCollection<Organizacion> _organizaciones;
        public ObservableCollection<Organizacion> Organizaciones
        {
            get { return _organizaciones; }
            set
            {
                _organizaciones = value;
                RaisePropertyChanged(() => Organizaciones);
            }
        }

        /// <summary>
        /// IsConsulta is set to true whatever is passed, and Buscar starts without being awaited,
        /// so Permisos fills in after the constructor returns.
        /// </summary>
        public PermisosOrganizacionViewModel(int idOrganizacion, bool isConsulta = false)
        {
            IdOrganizacion = idOrganizacion;
            IsConsulta = true;
            Permisos = new ObservableCollection<Permiso>();
           
            Buscar();
           
        }

     

        /// <summary>
        /// Both requests run one after the other before anything is applied; the organization list
        /// is needed only for the privacy notice.
        /// </summary>
        public async Task Buscar()
        {
            IsLoading = true;
            
            PermisosOrganizacionesModel model = new PermisosOrganizacionesModel();
            OrganizacionesModel mod = new OrganizacionesModel();
            RootObject<List<Permiso>> result = await model.GetAsync(IdOrganizacion);
            RootObject<List<Organizacion>> Org = await mod.GetAsync();

            // Permissions are appended to the existing collection rather than replacing it, so the
            // bound list updates item by item.
            Device.BeginInvokeOnMainThread(async () =>
            {
                if (result.Error)
                {
                    await Application.Current.MainPage.DisplayAlert("Error", result.ErrorDescription, "OK");
                    IsConsulta = true;
                }
                else
                {
                    IdOrg = IdOrganizacion;
                    // True when the server returned no permissions, false otherwise.
                    IsConsulta = !result.Result.Any();
                    foreach (Permiso opcion in result.Result)
                    {
                        Permisos.Add(opcion);
                    }

                    // The notice is only read when Org reports no error. If several entries share the
                    // id, the last match sets the notice.
                    if (!Org.Error)
                    {
                        foreach (Organizacion o in Org.Result)
                        {
                            if(o.IdOrganizacion == IdOrganizacion)
                            {
                                AvisoPrivacidad = o.AvisoPrivacidad;
                            }
                        }
                    }
                }

                IsLoading = false;
               

            });
        }

       

    }
}
