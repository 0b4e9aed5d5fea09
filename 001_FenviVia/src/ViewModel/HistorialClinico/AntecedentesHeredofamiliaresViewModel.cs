/*
 * Fetches the hereditary and family history record, turns each blank per-condition JSON list field
 * into an empty JSON array text, and exposes the result as Antecedentes for binding.
 * GuardarCommand posts the same object back through AntecedentesHeredofamiliaresModel. Both
 * operations set IsLoading around the call. A failure shows the model's ErrorDescription, and a
 * successful save shows a confirmation followed by a Close notification for the page.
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
    public class AntecedentesHeredofamiliaresViewModel : VellaroViewModelBase
    {
        #region Propiedades

        private Entities.HistorialClinico.AntecedentesHeredofamiliares _antecedentes;
        public Entities.HistorialClinico.AntecedentesHeredofamiliares Antecedentes
        {
            get => _antecedentes;
            set { _antecedentes = value; RaisePropertyChanged(); }
        }

        #endregion

        #region Constructor

        public AntecedentesHeredofamiliaresViewModel()
        {
            // Started without awaiting: the constructor returns immediately, and Antecedentes is
            // null until Buscar's UI-thread callback assigns it.
            Buscar();
        }

        #endregion

        #region Funciones

        public async Task Buscar()
        {
            IsLoading = true;
            var model = new AntecedentesHeredofamiliaresModel();
            var result = await model.GetAsync();
            // Marshalled to the UI thread because it may display an alert and it sets bound
            // properties; IsLoading stays true until that alert, if any, is dismissed.
            Xamarin.Forms.Device.BeginInvokeOnMainThread(async () =>
            {
                if (result.Error)
                    await Application.Current.MainPage.DisplayAlert("Error", result.ErrorDescription, "OK");
                else
                {
                    // The same rule applies to all twenty list fields: null, empty or whitespace
                    // becomes "[]", and anything else is left untouched. For example, a CancerJson
                    // of null or "  " ends as "[]", while one already holding an array text is
                    // kept. The fixes are made on result.Result before it is assigned, so
                    // Antecedentes is set once, already normalized, with a single change
                    // notification.
                    if (string.IsNullOrWhiteSpace(result.Result.CancerJson))
                        result.Result.CancerJson = "[]";

                    if (string.IsNullOrWhiteSpace(result.Result.CardiopatiaJson))
                        result.Result.CardiopatiaJson = "[]";

                    if (string.IsNullOrWhiteSpace(result.Result.DiabetesJson))
                        result.Result.DiabetesJson = "[]";

                    if (string.IsNullOrWhiteSpace(result.Result.ObesidadJson))
                        result.Result.ObesidadJson = "[]";

                    if (string.IsNullOrWhiteSpace(result.Result.HipertensionJson))
                        result.Result.HipertensionJson = "[]";

                    if (string.IsNullOrWhiteSpace(result.Result.AutoinmuneJson))
                        result.Result.AutoinmuneJson = "[]";

                    if (string.IsNullOrWhiteSpace(result.Result.AlzheimerJson))
                        result.Result.AlzheimerJson = "[]";

                    if (string.IsNullOrWhiteSpace(result.Result.DemenciaJson))
                        result.Result.DemenciaJson = "[]";

                    if (string.IsNullOrWhiteSpace(result.Result.HemofiliaJson))
                        result.Result.HemofiliaJson = "[]";

                    if (string.IsNullOrWhiteSpace(result.Result.SuicidiosJson))
                        result.Result.SuicidiosJson = "[]";

                    if (string.IsNullOrWhiteSpace(result.Result.OsteoporosisJson))
                        result.Result.OsteoporosisJson = "[]";

                    if (string.IsNullOrWhiteSpace(result.Result.TuberculosisJson))
                        result.Result.TuberculosisJson = "[]";

                    if (string.IsNullOrWhiteSpace(result.Result.DislipidemiaJson))
                        result.Result.DislipidemiaJson = "[]";

                    if (string.IsNullOrWhiteSpace(result.Result.InsuficienciaRenalJson))
                        result.Result.InsuficienciaRenalJson = "[]";

                    if (string.IsNullOrWhiteSpace(result.Result.EnfermedadesCerebrovascularesJson))
                        result.Result.EnfermedadesCerebrovascularesJson = "[]";

                    if (string.IsNullOrWhiteSpace(result.Result.TabaquismoJson))
                        result.Result.TabaquismoJson = "[]";

                    if (string.IsNullOrWhiteSpace(result.Result.OtrasAdiccionesJson))
                        result.Result.OtrasAdiccionesJson = "[]";

                    if (string.IsNullOrWhiteSpace(result.Result.AlergiasJson))
                        result.Result.AlergiasJson = "[]";

                    if (string.IsNullOrWhiteSpace(result.Result.TiroidesJson))
                        result.Result.TiroidesJson = "[]";

                    if (string.IsNullOrWhiteSpace(result.Result.EpilepsiaJson))
                        result.Result.EpilepsiaJson = "[]";

                    Antecedentes = result.Result;
                }

                IsLoading = false;
            });
        }

        public async Task Guardar()
        {
            IsLoading = true;
            var model = new AntecedentesHeredofamiliaresModel();
            // Posts whatever Antecedentes holds at this moment, including edits made through
            // bindings; it is still null if Buscar has not assigned it yet.
            var result = await model.PostAsync(Antecedentes);
            if (result.Error)
                await Application.Current.MainPage.DisplayAlert("Error", result.ErrorDescription, "OK");
            else
            {
                // The confirmation is awaited, so Close is raised only after the user dismisses
                // it; on error, Close is not raised.
                await Application.Current.MainPage.DisplayAlert("Info", AppResources.GuardadoExito, "OK");
                RaisePropertyChanged("Close");
            }
            IsLoading = false;
        }

        #endregion
        #region Commandos

        public RelayCommand GuardarCommand
        {
            // Each read of the property builds a new RelayCommand, and every one of them delegates
            // to Guardar.
            get => new RelayCommand(async () => { await Guardar(); });
        }

        #endregion
    }
}
