/*
 * Loads and submits a member's questionnaire for one organization. The constructor creates empty
 * collections and the two marital-status choices, and turns on read-only mode when a user id other
 * than 0 is passed. It then starts Buscar without awaiting it. Buscar fetches the AnswersPaciente,
 * groups its questions by Grupo into PreguntasList items for display, and then loads the states
 * list. EnviarRespuestasCommand checks the birth date, the fixed fields and the required
 * questions, posts Answers, updates the profile-completed setting and signals GoHome. Close and
 * GoHome are signalled by raising their names as property changes; their values are never set.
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
using PhoneNumbers;

namespace FenviVia.ViewModel
{
    public class PreguntasSocioViewModel : VellaroViewModelBase
    {
        /// <summary>
        /// The name the page listens for; it is raised when the page should react.
        /// </summary>
        public bool Close { get; set; }

        /// <summary>
        /// The name the page listens for; it is raised when the page should react.
        /// </summary>
        public bool GoHome { get; set; }

        #region Campos
        private List<Estados> _estados;

        /// <summary>
        /// Holds both the fixed fields and Preguntas. Buscar replaces it with the server result,
        /// and the command posts whichever object is current at that moment.
        /// </summary>
        private AnswersPaciente _answers;

        private ObservableCollection<PreguntasList> _preguntas;
        private int IdOrganizacion;
        private bool _femenino;
        private bool _masculino;
        private List<string> _itemsEstadoCivil;
        private bool _isConsulta;
        #endregion
        #region Propiedades
        public bool Femenino { get => _femenino; set { _femenino = value; RaisePropertyChanged(nameof(Femenino)); } }
        public bool Masculino { get => _masculino; set { _masculino = value; RaisePropertyChanged(nameof(Masculino)); } }
        public List<Estados> Estados { get => _estados; set { _estados = value; RaisePropertyChanged(nameof(Estados)); } }

        public ObservableCollection<PreguntasList> Preguntas { get => _preguntas; set { _preguntas = value; RaisePropertyChanged(nameof(Preguntas)); } }

        public AnswersPaciente Answers { get => _answers; set { _answers = value; RaisePropertyChanged(nameof(Answers)); } }

        public List<string> ItemsEstadoCivil { get => _itemsEstadoCivil; set { _itemsEstadoCivil = value; RaisePropertyChanged(nameof(ItemsEstadoCivil)); } }
        public bool IsConsulta { get => _isConsulta; set { _isConsulta = value; RaisePropertyChanged(nameof(IsConsulta)); } }


        #endregion
        public PreguntasSocioViewModel(int idOrganizacion, long idUser = 0)
        {
            Estados = new List<Entities.Estados>();
            Answers = new AnswersPaciente();
            IdOrganizacion = idOrganizacion;
            Preguntas = new ObservableCollection<PreguntasList>();
            ItemsEstadoCivil = new List<string>();
            ItemsEstadoCivil.Add(AppResources.SolteroA);
            ItemsEstadoCivil.Add(AppResources.CasadoA);
            // A user id of 0 opens the current user's own questionnaire for editing. Any other id
            // opens it for viewing.
            IsConsulta = idUser != 0;
            // Not awaited, so the view fills in as results arrive.
            Buscar(idUser);
        }
        #region Metodos
        public async Task Buscar(long id)
        {
            IsLoading = true;
            var model = new PreguntasSocioModel();
            var result = await model.GetListAsync(IdOrganizacion, id);
            Device.BeginInvokeOnMainThread(async () =>
            {
                if (result.Error)
                {
                    await Application.Current.MainPage.DisplayAlert("Error", result.ErrorDescription, "OK");
                    // Only in read-only mode does a failed load ask the page to close. In edit
                    // mode the page stays open with empty data.
                    if (IsConsulta)
                        RaisePropertyChanged(nameof(Close));
                }
                else
                {
                    this.Answers = result.Result;
                    // The constructor's organization id overwrites whatever the server returned,
                    // so the later post carries this value.
                    Answers.IdOrganizacion = IdOrganizacion;
                    if (result.Result.Preguntas != null && result.Result.Preguntas.Count > 0)
                    {
                        // Grouping works on consecutive runs in this order, so a group whose
                        // questions are not adjacent after sorting becomes more than one list. For
                        // example, questions with Orden 1 in group A, Orden 2 in group B and Orden
                        // 3 in group A give three lists: A, B, A.
                        var questions = result.Result.Preguntas
                            .OrderBy(x => x.Orden).ThenBy(x => x.Grupo);
                        // First is safe here because the count was checked to be above zero.
                        var actual = questions.First().Grupo;
                        var preguntas = new PreguntasList();
                        foreach (var question in questions)
                        {
                            // On a group change, the finished list takes the previous group name
                            // and a new list starts for the current question.
                            if (question.Grupo != actual)
                            {
                                preguntas.Grupo = actual;
                                Preguntas.Add(preguntas);
                                actual = question.Grupo;
                                preguntas = new PreguntasList();
                            }
                            preguntas.Preguntas.Add(question);
                        }
                        // The last group is closed after the loop, since no later change of group
                        // would close it.
                        preguntas.Grupo = actual;
                        Preguntas.Add(preguntas);
                        RaisePropertyChanged(nameof(Preguntas));
                    }

                    // States load only after the questionnaire succeeds. A failure here shows no
                    // alert and leaves Estados as it was.
                    var modelEstados = new EstadosModel();
                    var res = await modelEstados.GetAsync();
                    if (!res.Error)
                    {
                        // Assigning a new concatenated list, instead of adding to the old one,
                        // makes the setter notify bindings.
                        Estados = Estados.Concat(res.Result).ToList();
                    }
                }
                IsLoading = false;
            });
        }

        /// <summary>
        /// Returns false at the first required question whose Respuestas is null, empty or
        /// whitespace. It returns true when no question is required or all required ones have text.
        /// </summary>
        private bool ValidateRequiredQuestions()
        {
            foreach (var preguntasPacientes in Answers.Preguntas)
            {
                if (preguntasPacientes.Obligatorio)
                {
                    if (string.IsNullOrWhiteSpace(preguntasPacientes.Respuestas))
                        return false;
                }
            }
            return true;
        }
        #endregion

        #region Comandos

        /// <summary>
        /// Expression-bodied, so each read of this property builds a new RelayCommand.
        /// </summary>
        public RelayCommand EnviarRespuestasCommand => new RelayCommand(
        async () =>
        {
            IsLoading = true;

            var model = new PreguntasSocioModel();
            // A birth date of today or later is rejected; for example, choosing today's date fails
            // this check.
            if (Answers.FechaNacimiento >= DateTime.Today)
            {
                await Application.Current.MainPage.DisplayAlert("Error", AppResources.ErrorFechaNac, "OK");
                IsLoading = false;
                return;
            }
            // All nine Answered flags must be true and every required question must be answered.
            // Any gap shows the same generic message.
            if (!(Answers.AnsweredPeso && Answers.AnsweredSexo && Answers.AnsweredCiudad && Answers.AnsweredCodigoPostal
                && Answers.AnsweredEstadoCivil && Answers.AnsweredOcupacion && Answers.AnsweredContactoEmergencia 
                && Answers.AnsweredContactoEmergenciaTelefono && Answers.AnsweredFechaNacimiento) || !ValidateRequiredQuestions())
            {
                await Application.Current.MainPage.DisplayAlert("Error", AppResources.PreguntasObligarorias, "OK");
                IsLoading = false;
                return;
            }

            var result = await model.PostAsync(Answers);
            if (result.Error)
            {
                await Application.Current.MainPage.DisplayAlert("Error", result.ErrorDescription, "OK");
            }
            else
            {
                // The profile is marked complete only when the server confirms the questions were
                // answered. The success message and GoHome follow either way.
                var resultPreguntas = await model.ContestoPreguntasUsuario();
                if (resultPreguntas.Result)
                {
                    Settings.PerfilCompletado = true;
                }
                await Application.Current.MainPage.DisplayAlert("Info", AppResources.GuardadoExito, "OK");
                RaisePropertyChanged(nameof(GoHome));
            }


            // Covers both post outcomes. The early returns above reset IsLoading themselves.
            IsLoading = false;
        });
        #endregion
    }
    /// <summary>
    /// A list of questions that also carries its group name. Preguntas returns the list itself, so
    /// a binding can use either the object or that property.
    /// </summary>
    public class PreguntasList:List<Pregunta>
    {
        public string Grupo { get; set; }
        public List<Pregunta> Preguntas { get => this; }
    }
}
