/*
 * Loads the user's medications and allergies record and saves it back. The constructor starts
 * Buscar, which fetches the record on the main thread. Before assigning Antecedentes, it replaces
 * blank medication and allergy JSON with an empty array. Guardar posts the whole object and raises
 * Close after the success alert.
 */
using System.Threading.Tasks;
using FenviVia.Entities;
using FenviVia.Entities.HistorialClinico;
using FenviVia.Models.HistorialClinico;
using FenviVia.Resources;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Xamarin.Forms;

namespace FenviVia.ViewModel.HistorialClinico
{
    public class MedicamentosAlergiasViewModel : VellaroViewModelBase
    {

        private MedicamentosAlergias _antecedentes;
        public MedicamentosAlergias Antecedentes
        {
            get => _antecedentes;
            set
            {
                _antecedentes = value;
                RaisePropertyChanged("Antecedentes");
            }
        }

        public MedicamentosAlergiasViewModel()
        {
            Buscar();
        }


        public async Task Buscar()
        {
            IsLoading = true;
            var model = new MedicamentosAlergiasModel();
            RootObject<MedicamentosAlergias> result = await model.GetAsync();

            Device.BeginInvokeOnMainThread(async () =>
            {
                if (result.Error)
                    await Application.Current.MainPage.DisplayAlert("Error", result.ErrorDescription, "OK");
                else
                {
                    // An empty or whitespace JSON string becomes "[]", so both fields always hold
                    // valid JSON for an empty list.
                    if (string.IsNullOrWhiteSpace(result.Result.AlergiasJson))
                        result.Result.AlergiasJson = "[]";
                    if (string.IsNullOrWhiteSpace(result.Result.MedicamentosActualesJson))
                        result.Result.MedicamentosActualesJson = "[]";
                    Antecedentes = result.Result;
                }
                IsLoading = false;
            });
        }

        public async Task Guardar()
        {
            IsLoading = true;
            var model = new MedicamentosAlergiasModel();
            // Here the save result carries a long; only its Error flag and description are used.
            RootObject<long> result = await model.PostAsync(Antecedentes);
            if (result.Error)
                await Application.Current.MainPage.DisplayAlert("Error", result.ErrorDescription, "OK");
            else
            {
                await Application.Current.MainPage.DisplayAlert("Info", AppResources.GuardadoExito, "OK");
                // Raised only after the success alert is dismissed; errors raise nothing.
                RaisePropertyChanged("Close");
            }
            IsLoading = false;
        }

        public RelayCommand GuardarCommand => new RelayCommand(async () =>
        {
            await Guardar();
        });

    }
}
