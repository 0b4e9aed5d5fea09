/*
 * Lists organizations from OrganizacionesModel.GetAsync, called without a person type, and links
 * one to the user through RelacionarOrganizacion. The constructor starts Buscar without awaiting
 * it. Buscar swaps in an empty collection and then, on the main thread, either fills it or shows
 * an alert. A successful link shows a confirmation and then raises a change notification named
 * "Close".
 */
using FenviVia.Entities;
using FenviVia.Models;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenviVia.ViewModel
{
    public class OrganizacionesViewModel : VellaroViewModelBase
    {
        ObservableCollection<Organizacion> _organizaciones;
        public ObservableCollection<Organizacion> Organizaciones
        {
            get { return _organizaciones; }
            set { _organizaciones = value; RaisePropertyChanged(nameof(Organizaciones)); }
        }

        public OrganizacionesViewModel()
        {
            Organizaciones = new ObservableCollection<Organizacion>();
            Buscar();
        }

        public async Task Buscar()
        {
            IsLoading = true;
            // Replaced before the request is sent, so the previous items disappear while loading.
            Organizaciones = new ObservableCollection<Organizacion>();
            var model = new OrganizacionesModel();
            var result = await model.GetAsync();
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

        /// <summary>
        /// Sends the chosen id to OrganizacionesModel.PostAsync; the list itself is not reloaded
        /// here.
        /// </summary>
        public async Task RelacionarOrganizacion(int idOrganizacion)
        {
            IsLoading = true;
            var model = new OrganizacionesModel();
            var result = await model.PostAsync(idOrganizacion);
            if(result.Error)
            {
                // On error, IsLoading is cleared and the method returns without raising "Close".
                await Application.Current.MainPage.DisplayAlert("Error", result.ErrorDescription, "Ok");
                IsLoading = false;
                return;
            }
            else
            {
                await Application.Current.MainPage.DisplayAlert(Resources.AppResources.Correcto, Resources.AppResources.AccesoInformacionOrganizacion, "Ok");
                // Raised only by name; listeners react to the name "Close" itself, since this
                // class has no property of that name to read.
                RaisePropertyChanged("Close");
            }
        }
    }
}
