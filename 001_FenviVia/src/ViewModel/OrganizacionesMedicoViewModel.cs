/*
 * Lists the organizations for the current person type and tracks which one is current, copying the
 * choice into Settings. Buscar marks an item Selected when its IdOrganizacion equals
 * Settings.IdOrganizacionActual. The SelectedOrganizacion setter clears Selected on the items,
 * marks the match, and stores its id and name in Settings. The constructor starts Buscar without
 * awaiting it.
 */
using FenviVia.Entities;
using FenviVia.Models;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenviVia.ViewModel
{
    public class OrganizacionesMedicoViewModel : VellaroViewModelBase
    {
        ObservableCollection<Organizacion> _organizaciones;
        public ObservableCollection<Organizacion> Organizaciones
        {
            get { return _organizaciones; }
            set { _organizaciones = value; RaisePropertyChanged(nameof(Organizaciones)); }
        }

        private Organizacion _selectedOrganizacion;

        public Organizacion SelectedOrganizacion
        {
            get { return _selectedOrganizacion; }
            set
            {
                _selectedOrganizacion = value;
                RaisePropertyChanged(nameof(SelectedOrganizacion));
                // Setting null raises the change but leaves the items and Settings untouched.
                if(value!=null)
                {
                    foreach(var item in Organizaciones)
                    {
                        item.Selected = false;
                    }
                    // Matched by id rather than by reference, so a selection object from another
                    // load still marks the item in this list that has the same id.
                    var o=Organizaciones.FirstOrDefault(x => x.IdOrganizacion == value.IdOrganizacion);
                    o.Selected = true;
                    Settings.IdOrganizacionActual = value.IdOrganizacion;
                    Settings.NombreOrganizacionActual = value.Nombre;
                }
            }
        }


        public OrganizacionesMedicoViewModel()
        {
            Organizaciones = new ObservableCollection<Organizacion>();
            Buscar();
        }

        public async Task Buscar()
        {
            IsLoading = true;
            // Replaced before the request is sent, so the old list disappears while loading and
            // Settings drives the marks on the new one.
            Organizaciones = new ObservableCollection<Organizacion>();
            var model = new OrganizacionesModel();
            var result = await model.GetAsync(Settings.TipoPersona);
            Device.BeginInvokeOnMainThread(async () =>
            {
                if (result.Error)
                    await Application.Current.MainPage.DisplayAlert("Error", result.ErrorDescription, "OK");
                else
                {
                    foreach (var item in result.Result)
                    {
                        // Example: with IdOrganizacionActual 5, only items whose IdOrganizacion is
                        // 5 get Selected true, and all the others get false.
                        item.Selected = item.IdOrganizacion == Settings.IdOrganizacionActual;
                        Organizaciones.Add(item);
                    }
                }
                IsLoading = false;
            });
        }
    }
}
