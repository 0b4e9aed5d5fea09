/*
 * Loads the question list of one organization into a bound collection. The constructor stores the
 * id, creates an empty collection and starts Buscar without awaiting it. Buscar fetches through
 * PreguntasModel and, on the main thread, shows the error or appends each question.
 */
using FenviVia.Entities;
using FenviVia.Models;
using GalaSoft.MvvmLight;
using Plugin.Settings;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace FenviVia.ViewModel
{
    public class PreguntasViewModel : VellaroViewModelBase
    {
        #region Campos
        private int IdOrganizacion;
        private ObservableCollection<Pregunta> _preguntas;
        #endregion
        #region Propiedades
        public ObservableCollection<Pregunta> Preguntas { get => _preguntas; set { _preguntas = value; RaisePropertyChanged(nameof(Preguntas)); } }
        #endregion

        public PreguntasViewModel(int idOrganizacion)
        {
            IdOrganizacion = idOrganizacion;
            Preguntas = new ObservableCollection<Pregunta>();
            Buscar();
        }

        public async Task Buscar()
        {
            IsLoading = true;
            var model = new PreguntasModel();
            var result = await model.GetListAsync(IdOrganizacion);
            Device.BeginInvokeOnMainThread(async () =>
            {
                if (result.Error)
                {
                    await Application.Current.MainPage.DisplayAlert("Error", result.ErrorDescription, "OK");
                }
                else
                {
                    // Items are appended to what Preguntas already holds rather than replacing it.
                    foreach (var pregunta in result.Result)
                        Preguntas.Add(pregunta);
                }
                IsLoading = false;
            });
            IsLoading = false;
        }
    }
}
