/*
 * Loads a survey, collects the user's answers to its questions and posts them. Buscar copies the
 * survey's questions into Preguntas on the main thread. EnviarRespuestasCommand first checks every
 * mandatory question, then flattens all answers into Respuestas and posts them. A successful post
 * and a failed load both raise "Cerrar".
 */
using FenviVia.Entities;
using FenviVia.Models;
using FenviVia.Resources;
using GalaSoft.MvvmLight.Command;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace FenviVia.ViewModel
{
    public class EncuestaViewModel : VellaroViewModelBase
    {
        /// <summary>
        /// The name the page listens for; it is raised when the page should react.
        /// </summary>
        public bool Cerrar { get; set; }

        private ObservableCollection<Pregunta> _preguntas;
        private Encuesta _encuesta;
        /// <summary>
        /// Rebuilt from scratch on each send, so sending twice never posts the same answers twice;
        /// it holds only what the last send built.
        /// </summary>
        public List<EncuestaRespuesta> Respuestas { get; set; }
        private long IdEncuesta;
        public ObservableCollection<Pregunta> Preguntas
        {
            get { return _preguntas; }
            set
            {
                _preguntas = value;
                RaisePropertyChanged("Preguntas");
            }
        }
        public Encuesta Encuesta
        {
            get { return _encuesta; }
            set
            {
                _encuesta = value;
                RaisePropertyChanged("Encuesta");
            }
        }
        public EncuestaViewModel(long idEncuesta)
        {
            Respuestas = new List<EncuestaRespuesta>();
            IdEncuesta = idEncuesta;
            Preguntas = new ObservableCollection<Pregunta>();
            // Started without waiting, so Preguntas stays empty until the survey arrives.
            Buscar();
        }
        public async Task Buscar()
        {
            IsLoading = true;
            EncuestaModel model = new EncuestaModel();
            var b = await model.GetAsync(IdEncuesta);
            var result = b as RootObject<Encuesta>;
            Device.BeginInvokeOnMainThread(async () =>
            {
                if (result.Error)
                {

                    await App.Current.MainPage.DisplayAlert("Error", result.ErrorDescription, "OK");
                    // A load error is followed by "Cerrar" right after its alert.
                    RaisePropertyChanged("Cerrar");
                }
                else
                {
                    Encuesta = result.Result;
                    foreach (var pregunta in Encuesta.Preguntas)
                    {
                        Preguntas.Add(pregunta);
                    }
                }
                IsLoading = false;
            });
        }
        public RelayCommand EnviarRespuestasCommand
        {
            get
            {
                return new RelayCommand(async () =>
                {
                    // IsLoading is set before validation, so every early return below must set it
                    // back to false, as the failing branch does.
                    IsLoading = true;
                    foreach (var pregunta in Preguntas)
                    {
                        // Non-mandatory questions are never checked and may be left blank.
                        if (pregunta.Obligatorio)
                        {
                            // A null answer list and an empty one both count as unanswered; an
                            // open question is answered by its typed text.
                            if (pregunta.Abierta ? string.IsNullOrWhiteSpace(pregunta.Respuestas)
                                : pregunta.IdsRespuestas == null || pregunta.IdsRespuestas.Count == 0)
                            {
                                await App.Current.MainPage.DisplayAlert("Error",
                                    AppResources.PorFavorContesteTodasLasPreguntas, "OK");
                                IsLoading = false;
                                return;
                            }
                        }
                    }
                    // An open question adds one entry with IdPregunta and its text. Each chosen
                    // option adds one entry with IdPreguntaOpcion and the option's TextoExtra, but
                    // with no IdPregunta. A question with both text and options adds both kinds;
                    // one text plus two options gives three entries.
                    Respuestas = new List<EncuestaRespuesta>();
                    foreach (var pregunta in Preguntas)
                    {
                        if (pregunta.Abierta && !string.IsNullOrWhiteSpace(pregunta.Respuestas))
                            Respuestas.Add(new EncuestaRespuesta { IdPregunta = pregunta.IdPregunta, TextoExtra = pregunta.Respuestas });
                        // A null option list means the question adds no option entries.
                        if (pregunta.IdsRespuestas == null)
                            continue;
                        foreach (var respuestas in pregunta.IdsRespuestas)
                        {
                            Respuestas.Add(new EncuestaRespuesta
                            {
                                IdPreguntaOpcion = respuestas.IdRespuesta,
                                TextoExtra = respuestas.TextoExtra
                            });
                        }
                    }
                    EncuestaModel model = new EncuestaModel();
                    var result = await model.PostAsync(Respuestas);
                    if (result.Error)
                    {
                        await App.Current.MainPage.DisplayAlert("Error", result.ErrorDescription, "OK");
                    }
                    else
                    {
                        // "Cerrar" is raised only here, after the thank-you alert; on a failed
                        // post the answers stay on screen for another try.
                        await App.Current.MainPage.DisplayAlert("Info", AppResources.GraciasPorContestarLaEncuesta, "OK");
                        RaisePropertyChanged("Cerrar");
                    }
                    IsLoading = false;
                });
            }
        }
    }
}
