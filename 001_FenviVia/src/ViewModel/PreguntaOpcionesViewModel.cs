/*
 * Loads the answer options of one question and marks the ones already answered. The constructor
 * stores the question id, the earlier answers and the read-only flag, then starts Buscar without
 * awaiting it. Buscar fetches the options through PreguntaOpcionesModel and, on the main thread,
 * either shows the error or appends each option to Opciones, copying any earlier selection and
 * extra text onto it. IsLoading stays true from the start of the fetch until that main-thread work
 * ends.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FenviVia.Entities;
using FenviVia.Models;
using Xamarin.Forms;
using System.Collections.ObjectModel;
using FenviVia.Resources;
using GalaSoft.MvvmLight.Command;
using System.Threading.Tasks;
using GalaSoft.MvvmLight;
using Xamarin.Forms.Xaml;


namespace FenviVia.ViewModel
{
    public class PreguntaOpcionesViewModel : VellaroViewModelBase
    {
        #region Campos
        private ObservableCollection<PreguntaOpcion> _opciones;
        private string _nombrePregunta;
        private long IdPregunta;
        /// <summary>
        /// Set only in the constructor and may be null, in which case no option starts selected.
        /// </summary>
        private List<IdsAndExtras> RespuestasAnt { get; }
        private bool _isConsulta;
        #endregion
        #region Propiedades
        public ObservableCollection<PreguntaOpcion> Opciones { get => _opciones; set { _opciones = value; RaisePropertyChanged(nameof(Opciones)); } }
        public string NombrePregunta { get => _nombrePregunta; set { _nombrePregunta = value; RaisePropertyChanged(nameof(NombrePregunta)); } }
        public bool IsConsulta { get => _isConsulta; set { _isConsulta = value; RaisePropertyChanged(nameof(IsConsulta)); } }
        #endregion

        public PreguntaOpcionesViewModel(long idPregunta, List<IdsAndExtras> respuestasAnt = null, bool isConsulta = false)
        {
            RespuestasAnt = respuestasAnt;
            IdPregunta = idPregunta;
            IsConsulta = isConsulta;
            // Opciones must exist before Buscar runs, because Buscar adds to this instance instead
            // of replacing it.
            Opciones = new ObservableCollection<PreguntaOpcion>();
            // Not awaited, so the constructor returns before any option arrives; the options reach
            // the view through the collection's change notifications.
            Buscar();
        }

        #region Metodos
        public async Task Buscar()
        {
            IsLoading = true;

            var model = new PreguntaOpcionesModel();
            var result = await model.GetListAsync(IdPregunta);
            // The alert and the changes to the bound collection are posted to the main thread,
            // since the awaited fetch may resume elsewhere.
            Device.BeginInvokeOnMainThread(async () =>
            {
                if (result.Error)
                {
                    await Application.Current.MainPage.DisplayAlert("Error", result.ErrorDescription, "OK");
                }
                else
                {
                    foreach (var opcion in result.Result)
                    {
                        // An earlier answer matches when its IdRespuesta equals the option's
                        // IdPreguntaOpcion; for example, an entry with IdRespuesta 7 and
                        // TextoExtra "2" marks option 7 selected with extra text "2". If several
                        // entries share an id, the first one's text is used.
                        if (RespuestasAnt != null && RespuestasAnt.Any(x => x.IdRespuesta == opcion.IdPreguntaOpcion))
                        {
                            var respAnt =  RespuestasAnt.FirstOrDefault(x => x.IdRespuesta == opcion.IdPreguntaOpcion);
                            opcion.Selected = true;
                            opcion.TextoExtraString = respAnt?.TextoExtra;
                        }
                        // Only options of question 51 get the numeric extra field; every other
                        // option has it set to false.
                        opcion.IsNumericExtra = opcion.IdPregunta == 51;
                        opcion.IsConsulta = IsConsulta;
                        Opciones.Add(opcion);
                    }
                }
                // Runs in both branches, so an error also ends the loading state.
                IsLoading = false;
            });
        }

        #endregion
    }
}
