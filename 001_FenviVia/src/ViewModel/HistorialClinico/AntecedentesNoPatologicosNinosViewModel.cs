/*
 * Binds the children's non-pathological history record. It is fetched through
 * AntecedentesNoPatologicosNinosModel when the view model is constructed, edited through
 * Antecedentes, and saved by GuardarCommand. The fetch result is applied on the UI thread. A
 * failure in either direction shows the model's ErrorDescription, and a successful save shows a
 * confirmation and then raises a Close notification.
 */
using FenviVia.Entities;
using FenviVia.Entities.HistorialClinico;
using FenviVia.Models.HistorialClinico;
using FenviVia.Resources;
using GalaSoft.MvvmLight.Command;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace FenviVia.ViewModel.HistorialClinico
{
    public class AntecedentesNoPatologicosNinosViewModel : VellaroViewModelBase
    {
        /// <summary>
        /// The name the page listens for; it is raised when the page should react.
        /// </summary>
        public bool Close { get; set; }

        #region Propiedades

        private Entities.HistorialClinico.AntecedentesNoPatologicosNinos _antecedentes;
        public Entities.HistorialClinico.AntecedentesNoPatologicosNinos Antecedentes
        {
            get => _antecedentes;
            set { _antecedentes = value; RaisePropertyChanged(); }
        }

        #endregion

        #region Constructor

        public AntecedentesNoPatologicosNinosViewModel()
        {
            // Fire-and-forget: Antecedentes stays null until the fetch completes on the UI thread.
            Buscar();
        }

        #endregion

        #region Funciones

        public async Task Buscar()
        {
            IsLoading = true;
            var model = new AntecedentesNoPatologicosNinosModel();
            var result = await model.GetAsync();
            Xamarin.Forms.Device.BeginInvokeOnMainThread(async () =>
            {
                if (result.Error)
                    await Application.Current.MainPage.DisplayAlert("Error", result.ErrorDescription, "OK");
                else
                    Antecedentes = result.Result;

                IsLoading = false;
            });
        }

        public async Task Guardar()
        {
            IsLoading = true;
            var model = new AntecedentesNoPatologicosNinosModel();
            var result = await model.PostAsync(Antecedentes);
            if (result.Error)
                await Application.Current.MainPage.DisplayAlert("Error", result.ErrorDescription, "OK");
            else
            {
                await Application.Current.MainPage.DisplayAlert("Info", AppResources.GuardadoExito, "OK");
                // Raised by name after the confirmation is dismissed; the Close property itself is
                // never assigned in this class.
                RaisePropertyChanged("Close");
            }
            IsLoading = false;
        }

        #endregion
        #region Commandos

        public RelayCommand GuardarCommand
        {
            get => new RelayCommand(async () => { await Guardar(); });
        }

        #endregion
    }
}
