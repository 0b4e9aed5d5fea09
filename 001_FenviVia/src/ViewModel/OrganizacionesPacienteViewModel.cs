/*
 * Lists the organizations for the current person type and lets the user remove one through
 * Eliminar. After a confirmation alert, Eliminar reloads the list. The constructor does not load;
 * callers run Buscar, which returns at once while another load is pending. The class has no access
 * modifier, so it is internal to its assembly.
 */
using FenviVia.Entities;
using FenviVia.Models;
using FenviVia.Resources;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenviVia.ViewModel
{
    class OrganizacionesPacienteViewModel : VellaroViewModelBase
    {
        ObservableCollection<Organizacion> _organizaciones;
        public ObservableCollection<Organizacion> Organizaciones
        {
            get { return _organizaciones; }
            set { _organizaciones = value; RaisePropertyChanged(nameof(Organizaciones)); }
        }

        public OrganizacionesPacienteViewModel()
        {
            Organizaciones = new ObservableCollection<Organizacion>();
        }

        public async Task Buscar()
        {
            // A second call during a pending load returns without fetching; the pending load then
            // fills the list.
            if (IsLoading)
                return;
            IsLoading = true;
            // Swapped before the request, so the previous items disappear while loading.
            Organizaciones = new ObservableCollection<Organizacion>();
            var model = new OrganizacionesModel();
            var result = await model.GetAsync(Settings.TipoPersona);
            Device.BeginInvokeOnMainThread(async () =>
            {
                if (result.Error)
                    await Application.Current.MainPage.DisplayAlert("Error", result.ErrorDescription, "Ok");
                else
                {
                    foreach (var item in result.Result)
                    {
                        Organizaciones.Add(item);
                    }
                }
                IsLoading = false;
            });
        }

        public async Task Eliminar(int idOrganizacion)
        {
            IsLoading = true;
            var model = new OrganizacionesModel();
            var result = await model.DeleteAsync(idOrganizacion);
            // On error the list is left as it was, and no reload happens.
            if (result.Error)
            {
                await Application.Current.MainPage.DisplayAlert("Error", result.ErrorDescription, "Ok");
                IsLoading = false;
                return;
            }
            else
            {
                // The success alert is awaited, so the reload starts only after the user dismisses
                // it.
                await Application.Current.MainPage.DisplayAlert(AppResources.Correcto, AppResources.AccesoATuInformacionRemovido, "Ok");
                IsLoading = false;
                // Not awaited; IsLoading was cleared just above, so Buscar's pending-load check
                // lets the reload through.
                Buscar();
            }
        }
    }
}
