/*
 * Loads one gyneco-obstetric history record through AntecedentesGinecoobstetricosModel as soon as
 * the view model is built, exposes it as Antecedentes for binding, and posts it back when
 * GuardarCommand runs. Buscar and Guardar both set IsLoading around their call and show the
 * model's ErrorDescription in an alert on failure. A successful save shows a confirmation and then
 * raises a Close notification for the page.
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
    public class AntecedentesGinecoobstetricosViewModel : VellaroViewModelBase
    {
        #region Propiedades

        private Entities.HistorialClinico.AntecedentesGinecoobstetricos _antecedentes;
        public Entities.HistorialClinico.AntecedentesGinecoobstetricos Antecedentes
        {
            get => _antecedentes;
            set { _antecedentes = value; RaisePropertyChanged(); }
        }

        #endregion

        #region Constructor

        public AntecedentesGinecoobstetricosViewModel()
        {
            // Not awaited, so the constructor returns at once and Antecedentes stays null until
            // the fetch finishes and the UI-thread callback assigns it.
            Buscar();
        }

        #endregion

        #region Funciones

        public async Task Buscar()
        {
            IsLoading = true;
            var model = new AntecedentesGinecoobstetricosModel();
            var result = await model.GetAsync();
            // The result is applied on the UI thread because it may show an alert and it updates
            // bound properties; IsLoading is cleared there as well, only after any alert is
            // dismissed.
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
            var model = new AntecedentesGinecoobstetricosModel();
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
