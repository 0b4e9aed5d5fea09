/*
 * Shows one survey on a page bound to an EncuestaViewModel built from the given id. The header
 * label is refreshed whenever the Encuesta property changes, and the page pops itself when Cerrar
 * changes. Tapping a question that is not Abierta pushes a PreguntaOpcionesPage, then waits for
 * its "CerrarOpciones" message to copy the chosen answers onto the tapped question.
 */
using FenviVia.Entities;
using FenviVia.Resources;
using FenviVia.ViewModel;
using GalaSoft.MvvmLight;
using System;
using System.ComponentModel;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenviVia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EncuestaPage : ContentPage
    {
        EncuestaViewModel _vm;

        public EncuestaPage(long idEncuesta)
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            _vm = new EncuestaViewModel(idEncuesta);
            _vm.PropertyChanged += VmOnPropertyChanged;
            BindingContext = _vm;
        }

        private async void VmOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(EncuestaViewModel.Encuesta))
            {
                MainLabelNavigation.LabelText = AppResources.Encuesta + " - " + _vm.Encuesta.Nombre;
            }

            if (e.PropertyName == nameof(EncuestaViewModel.Cerrar))
            {
                // Any change notification for Cerrar pops the page, whatever its new value.
                await Navigation.PopAsync();
            }
        }

        private async void ListView_OnItemTapped(object sender, ItemTappedEventArgs e)
        {
            if (sender is ListView lv && lv.SelectedItem is Pregunta pregunta)
            {
                if (pregunta.Abierta)
                {

                }
                else
                {
                    // Checks both stacks so that a second tap while an options page is already
                    // showing pushes nothing.
                    bool isNavPageOpen = Navigation.NavigationStack.Any(x => x.GetType() == typeof(PreguntaOpcionesPage))
                                         || Navigation.ModalStack.Any(x => x.GetType() == typeof(PreguntaOpcionesPage));

                    if (!isNavPageOpen)
                    {
                        // Removing any earlier subscription first keeps at most one handler for
                        // this page, so one reply is never applied twice.
                        MessagingCenter.Unsubscribe<PreguntaOpcionesPage>(this, "CerrarOpciones");
                        MessagingCenter.Subscribe<PreguntaOpcionesPage>(this, "CerrarOpciones", async (sen) =>
                        {
                            // The handler removes itself on the first message, so each push
                            // handles exactly one reply.
                            MessagingCenter.Unsubscribe<PreguntaOpcionesPage>(this, "CerrarOpciones");
                            if (sen != null && sen.Respuestas != null)
                            {
                                // For example, answers "Yes" with extra text "x" and "No" with
                                // none give "Yes : x, No".
                                string respuestas = string.Join(", ", sen.Respuestas.Select(x => x.Nombre + (string.IsNullOrWhiteSpace(x.TextoExtraString) ? string.Empty : (" : " + x.TextoExtraString))));
                                pregunta.Respuestas = respuestas;
                                pregunta.IdsRespuestas = sen.Respuestas.Select(x => new IdsAndExtras
                                {
                                    IdRespuesta = x.IdPreguntaOpcion,
                                    TextoExtra = x.TextoExtraString
                                }).ToList();
                            }
                            // Pops the options page even when no answers were sent back.
                            await Navigation.PopAsync();
                        });
                        // The question's current IdsRespuestas go to the options page, and the
                        // handler above replaces them when the reply arrives.
                        await Navigation.PushAsync(new PreguntaOpcionesPage(pregunta.IdPregunta, pregunta.Nombre, pregunta.Multiple, pregunta.IdsRespuestas, false));
                    }
                }

            }
        }
    }
}
