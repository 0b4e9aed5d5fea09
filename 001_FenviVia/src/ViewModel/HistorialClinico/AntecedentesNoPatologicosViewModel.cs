/*
 * Loads and saves the adult non-pathological history record (the AntecedentesNoPatologicosAdultos
 * entity) through AntecedentesNoPatologicosModel. The constructor starts Buscar, which applies the
 * fetched object to Antecedentes on the UI thread, and GuardarCommand posts Antecedentes back.
 * IsLoading is set around each call. Errors show the model's ErrorDescription, while a successful
 * save shows a confirmation and then raises Close.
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
    /// <summary>
    /// Declared with no access modifier, so the class is internal to its assembly, unlike the
    /// public view models beside it.
    /// </summary>
    class AntecedentesNoPatologicosViewModel : VellaroViewModelBase
    {
        #region Propiedades

        private Entities.HistorialClinico.AntecedentesNoPatologicosAdultos _antecedentes;
        public Entities.HistorialClinico.AntecedentesNoPatologicosAdultos Antecedentes
        {
            get => _antecedentes;
            set { _antecedentes = value; RaisePropertyChanged(); }
        }

        #endregion

        #region Constructor

        public AntecedentesNoPatologicosViewModel()
        {
            Buscar();
        }

        #endregion

        #region Funciones

        public async Task Buscar()
        {
            IsLoading = true;
            var model = new AntecedentesNoPatologicosModel();
            var result = await model.GetAsync();
            Xamarin.Forms.Device.BeginInvokeOnMainThread(async () =>
            {
                if (result.Error)
                    await Application.Current.MainPage.DisplayAlert("Error", result.ErrorDescription, "OK");
                else
                    Antecedentes = result.Result;

                // Cleared inside the UI-thread callback after any error alert is dismissed, so the
                // busy state covers the whole fetch.
                IsLoading = false;
            });
        }

        public async Task Guardar()
        {
            IsLoading = true;
            var model = new AntecedentesNoPatologicosModel();
            var result = await model.PostAsync(Antecedentes);
            if (result.Error)
                await Application.Current.MainPage.DisplayAlert("Error", result.ErrorDescription, "OK");
            else
            {
                await Application.Current.MainPage.DisplayAlert("Info", AppResources.GuardadoExito, "OK");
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
