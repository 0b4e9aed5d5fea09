using System;
using System.Collections.Generic;
using System.Linq;
using FenviVia.Entities;
using FenviVia.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenviVia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PreguntasSocioPage : ContentPage
    {
        public event EventHandler GoHome = null!;
        private bool selected = true;

        private PreguntasSocioViewModel? _vm;

        public PreguntasSocioPage(int idOrganizacion, long idUser = 0)
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();

            _vm = new PreguntasSocioViewModel(idOrganizacion, idUser);
            _vm.PropertyChanged += VmOnPropertyChanged;
            this.BindingContext = _vm;
        }

        void VmOnPropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Loading answers sets the matching toggle; any other Sexo value leaves both toggles
            // as they are.
            if (e.PropertyName == nameof(PreguntasSocioViewModel.Answers))
            {
                switch (_vm!.Answers.Sexo)
                {
                    case "F":
                        _vm.Femenino = true;
                        break;
                    case "M":
                        _vm.Masculino = true;
                        break;
                }
            }

            if (e.PropertyName == nameof(PreguntasSocioViewModel.GoHome))
            {
                OnGoHome();
            }

            if (e.PropertyName == nameof(PreguntasSocioViewModel.Close))
            {
                Navigation.PopAsync();
            }
        }

        /// <summary>
        /// Taps on open questions are ignored; only closed questions open the options page, at most
        /// one copy at a time.
        /// </summary>
        private async void ListView_OnItemTapped(object sender, ItemTappedEventArgs e)
        {
            if (sender is ListView { SelectedItem: Pregunta pregunta })
            {
                if (pregunta.Abierta)
                {
                    return;
                }

                // Guards against a second options page being pushed by repeated taps while one is
                // already on the navigation or modal stack.
                if (Navigation.NavigationStack.All(x => x.GetType() != typeof(PreguntaOpcionesPage)) &&
                    Navigation.ModalStack.All(x => x.GetType() != typeof(PreguntaOpcionesPage)))
                {
                    // Both handlers unsubscribe both messages, so whichever reply arrives first
                    // ends the exchange and the next tap subscribes afresh.
                    MessagingCenter.Subscribe<PreguntaOpcionesPage>(this, "CerrarOpciones", async sen =>
                    {
                        MessagingCenter.Unsubscribe<PreguntaOpcionesPage>(this, "CerrarOpciones");
                        MessagingCenter.Unsubscribe<PreguntaOpcionesPage>(this, "CerrarOpcionesWA");

                        // A reply with no answers list only closes the options page; the question
                        // keeps its earlier answers.
                        if (sen is { Respuestas: { } })
                        {
                            // Builds the display text, e.g. options "A" and "B" with extra text
                            // "x" on B give "A, B : x".
                            var respuestas = string.Join(", ", sen.Respuestas.Select(y => y.Nombre +
                                (string.IsNullOrWhiteSpace(y.TextoExtraString) ? string.Empty : " : " + y.TextoExtraString)));

                            var respuestasPregunta =
                                sen.Respuestas.Select(x => new RespuestaPaciente
                                {
                                    IdPreguntaOpcion = x.IdPreguntaOpcion,
                                    TextoExtra = x.TextoExtraString
                                }).ToList();

                            // Answers are appended, not replaced, so answering the same question
                            // twice leaves both sets in the list.
                            _vm!.Answers!.Respuestas.AddRange(respuestasPregunta);

                            pregunta.Respuestas = respuestas;
                            pregunta.IdsRespuestas = sen.Respuestas.Select(x => new IdsAndExtras
                            {
                                IdRespuesta = x.IdPreguntaOpcion,
                                TextoExtra = x.TextoExtraString
                            }).ToList();

                            pregunta = null;
                        }

                        await Navigation.PopAsync();
                    });

                    // This reply closes nothing itself; it only drops the subscriptions.
                    MessagingCenter.Subscribe<PreguntaOpcionesPage>(this, "CerrarOpcionesWA", sen =>
                    {
                        MessagingCenter.Unsubscribe<PreguntaOpcionesPage>(this, "CerrarOpciones");
                        MessagingCenter.Unsubscribe<PreguntaOpcionesPage>(this, "CerrarOpcionesWA");
                    });

                    // The earlier answer ids are passed in so the options page can open with them.
                    await Navigation.PushAsync(new PreguntaOpcionesPage(pregunta.IdPregunta, pregunta.Nombre,
                        pregunta.Multiple, pregunta.IdsRespuestas, _vm!.IsConsulta));
                }
            }
        }

        protected virtual void OnGoHome()
        {
            GoHome?.Invoke(this, EventArgs.Empty);
        }

        private void EstadoPicker_OnSelectedIndexChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Runs after the toggle has flipped Femenino: clearing Masculino keeps at most one sex
        /// chosen, and turning Femenino off leaves Sexo empty.
        /// </summary>
        private void Femenino_OnClicked(object sender, EventArgs e)
        {
            if (_vm!.Masculino)
            {
                _vm.Masculino = false;
            }

            if (_vm.Femenino)
            {
                _vm.Answers.Sexo = "F";
            }
            else
            {
                _vm.Answers.Sexo = "";
            }
        }

        /// <summary>
        /// Mirror of the Femenino handler for "M".
        /// </summary>
        private void Masculino_OnClicked(object sender, EventArgs e)
        {
            if (_vm!.Femenino)
            {
                _vm.Femenino = false;
            }

            if (_vm.Masculino)
            {
                _vm.Answers.Sexo = "M";
            }
            else
            {
                _vm.Answers.Sexo = "";
            }
        }
    }
}
