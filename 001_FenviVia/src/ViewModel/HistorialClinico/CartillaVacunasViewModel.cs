/*
 * Loads the vaccination card record and makes sure its four list JSON fields hold at least an
 * empty array text. It also turns on the two influenza flags when their lists already hold text
 * other than "[]". The result is exposed as Antecedentes for binding. GuardarCommand posts it back
 * through CartillaVacunasModel, showing the model's ErrorDescription on failure, or a confirmation
 * followed by a Close notification on success.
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
    public class CartillaVacunasViewModel : VellaroViewModelBase
    {
        #region Propiedades

        private Entities.HistorialClinico.CartillaVacunas _antecedentes;
        public Entities.HistorialClinico.CartillaVacunas Antecedentes
        {
            get => _antecedentes;
            set { _antecedentes = value; RaisePropertyChanged(); }
        }

        #endregion

        #region Constructor

        public CartillaVacunasViewModel()
        {
            Buscar();
        }

        #endregion

        #region Funciones

        public async Task Buscar()
        {
            IsLoading = true;
            var model = new CartillaVacunasModel();
            var result = await model.GetAsync();
            Xamarin.Forms.Device.BeginInvokeOnMainThread(async () =>
            {
                if (result.Error)
                    await Application.Current.MainPage.DisplayAlert("Error", result.ErrorDescription, "OK");
                else
                {
                    // Normalization must run before the flag checks below. A null
                    // InfluenzaAnuealJson first becomes "[]" and so leaves its flag as it came,
                    // while a null left in place would differ from "[]" and set the flag.
                    if (string.IsNullOrWhiteSpace(result.Result.InfluenzaAdicionalesJson))
                        result.Result.InfluenzaAdicionalesJson = "[]";

                    if (string.IsNullOrWhiteSpace(result.Result.InfluenzaAnuealJson))
                        result.Result.InfluenzaAnuealJson = "[]";

                    if (string.IsNullOrWhiteSpace(result.Result.OtrasVacunasJson))
                        result.Result.OtrasVacunasJson = "[]";

                    if (string.IsNullOrWhiteSpace(result.Result.SABINJson))
                        result.Result.SABINJson = "[]";

                    // These flags are only set to true here, never cleared. For example, an
                    // InfluenzaAdicionalesJson holding an array with entries sets
                    // InfluenzaAdicionales, while "[]" leaves whatever value came from the model.
                    // Any other text, even "[ ]", counts as not empty because the comparison is
                    // exact.
                    if (result.Result.InfluenzaAnuealJson != "[]")
                        result.Result.InfluenzaAnueal = true;

                    if (result.Result.InfluenzaAdicionalesJson != "[]")
                        result.Result.InfluenzaAdicionales = true ;

                    Antecedentes = result.Result;
                }

                IsLoading = false;
            });
        }

        public async Task Guardar()
        {
            IsLoading = true;
            var model = new CartillaVacunasModel();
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
