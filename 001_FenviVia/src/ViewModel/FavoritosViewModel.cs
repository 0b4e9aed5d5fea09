/*
 * Fetches the user's favourite sessions once, when the view model is created, and appends them to
 * Favoritos for binding. Buscar awaits SesionesModel.GetFavoritosListAsync, and an empty
 * successful list sets MySesions before the main-thread step runs. On the main thread an error
 * shows an alert; otherwise the returned sessions are added in the order received, and IsLoading
 * is cleared in both cases.
 */
using FenviVia.Entities;
using FenviVia.Models;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Forms;
namespace FenviVia.ViewModel
{
    public class FavoritosViewModel : VellaroViewModelBase
    {
        /// <summary>
        /// Backs MySesions; it stays false unless a load returns no favourites.
        /// </summary>
        bool _mysesions;
        ObservableCollection<SesionDetail> _favoritos;

        public ObservableCollection<SesionDetail> Favoritos
        {
            get { return _favoritos; }
            set { _favoritos = value; RaisePropertyChanged(nameof(Favoritos)); }
        }

        public bool MySesions
        {
            get { return _mysesions; }
            set { _mysesions = value; RaisePropertyChanged(nameof(MySesions)); }
        }

        public FavoritosViewModel()
        {
            // Created before Buscar so the add loop has a target; later loads append to this same
            // instance.
            Favoritos =
                new ObservableCollection<SesionDetail>();
            Buscar();
        }

        public async Task Buscar()
        {
            IsLoading = true;
            var model = new SesionesModel();
            var result = await model.GetFavoritosListAsync();
            // An empty result sets MySesions to true, which marks the "no favourites" state.
            // Result is read here only when Error is not set.
            if (!result.Error && result.Result.Count == 0)
            {
                MySesions = true;
                IsLoading = false;
            }

            // With an empty list the loop adds nothing, and IsLoading is cleared a second time
            // here.
            Device.BeginInvokeOnMainThread(async () =>
            {

                if (result.Error)
                    await Application.Current.MainPage.DisplayAlert("Error", result.ErrorDescription, "OK");
                else
                {
                    foreach (var item in result.Result)
                    {
                        Favoritos.Add(item);
                    }
                }
                IsLoading = false;
            });

        }
    }
}
