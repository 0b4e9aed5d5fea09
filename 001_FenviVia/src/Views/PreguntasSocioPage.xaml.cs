/*
 * Drives a question page: the constructor builds the open-question cell, group header and save
 * footer in code, then binds the page to a PreguntasSocioViewModel created from the organization
 * id and user id. View model notifications are turned into page actions: restoring the sex
 * toggles, raising GoHome or popping the page. Tapping a closed question pushes a
 * PreguntaOpcionesPage and waits for a MessagingCenter message that carries the chosen options
 * back, which are merged into the view model's answer list. The two sex toggles are kept mutually
 * exclusive and write "F", "M" or an empty string into Answers.Sexo.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FenviVia.Entities;
using FenviVia.Helpers;
using FenviVia.Resources;
using FenviVia.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenviVia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PreguntasSocioPage : ContentPage
    {
        /// <summary>
        /// Raised through OnGoHome whenever the view model reports a GoHome property change.
        /// </summary>
        public event EventHandler GoHome = null!;
        private bool selected = true;

        /// <summary>
        /// Set once in the constructor; every handler below dereferences it with the null-forgiving
        /// operator, so they rely on construction having finished.
        /// </summary>
        private PreguntasSocioViewModel? _vm;

        public PreguntasSocioPage(int idOrganizacion, long idUser = 0)
        {
            NavigationPage.SetHasNavigationBar(this, false);
            // Must run before the Resources lookup and LvPreguntas access below, because both come
            // from the compiled XAML.
            InitializeComponent();
            // The open-question cell, the group header and the save footer are built in code below.
            ((PreguntaDataTemplateSelector)Resources["PreguntaTemplateSelector"]).PreguntaAbiertaTemplate = new DataTemplate(CreatePreguntaCell);
            LvPreguntas.GroupHeaderTemplate = CreateGroupHeaderTemplate();
            LvPreguntas.FooterTemplate = CreateSaveFooterTemplate();

            _vm = new PreguntasSocioViewModel(idOrganizacion, idUser);
            // The handler is attached before the view model becomes the BindingContext, so
            // notifications raised from then on reach VmOnPropertyChanged.
            _vm.PropertyChanged += VmOnPropertyChanged;
            this.BindingContext = _vm;
        }

        /// <summary>
        /// The three checks are independent ifs rather than else-ifs, but a single notification
        /// carries only one property name, so at most one branch acts.
        /// </summary>
        void VmOnPropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(PreguntasSocioViewModel.Answers))
            {
                // Only "F" or "M" switch a toggle on; any other value, empty included, leaves both
                // flags unchanged.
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
                // Removes this page from the navigation stack; the returned task is not awaited.
                Navigation.PopAsync();
            }
        }

        /// <summary>
        /// Open questions return early because they are answered inline in the Entry of the cell
        /// built by CreatePreguntaCell.
        /// </summary>
        private async void ListView_OnItemTapped(object sender, ItemTappedEventArgs e)
        {
            if (sender is ListView { SelectedItem: Pregunta pregunta })
            {
                if (pregunta.Abierta)
                {
                    return;
                }

                // Checks both stacks so a second tap, arriving while an options page is already
                // shown, does not push another one.
                if (Navigation.NavigationStack.All(x => x.GetType() != typeof(PreguntaOpcionesPage)) &&
                    Navigation.ModalStack.All(x => x.GetType() != typeof(PreguntaOpcionesPage)))
                {
                    // A fresh subscription is made on each tap, and each handler removes both
                    // subscriptions, so they do not pile up across taps. "CerrarOpciones" carries
                    // the chosen answers, while "CerrarOpcionesWA" only cleans up.
                    MessagingCenter.Subscribe<PreguntaOpcionesPage>(this, "CerrarOpciones", async sen =>
                    {
                        MessagingCenter.Unsubscribe<PreguntaOpcionesPage>(this, "CerrarOpciones");
                        MessagingCenter.Unsubscribe<PreguntaOpcionesPage>(this, "CerrarOpcionesWA");

                        if (sen is { Respuestas: { } })
                        {
                            // Builds the summary shown in the cell; options "Sí" with extra text
                            // "2" and "No" without extra text give "Sí : 2, No".
                            var respuestas = string.Join(", ", sen.Respuestas.Select(y => y.Nombre +
                                (string.IsNullOrWhiteSpace(y.TextoExtraString) ? string.Empty : " : " + y.TextoExtraString)));

                            // One RespuestaPaciente per chosen option, keyed by option id, and
                            // these are what the view model's answer list stores.
                            var respuestasPregunta =
                                sen.Respuestas.Select(x => new RespuestaPaciente
                                {
                                    IdPreguntaOpcion = x.IdPreguntaOpcion,
                                    TextoExtra = x.TextoExtraString
                                }).ToList();

                            // The question's earlier answers are dropped before the new set is
                            // added, so answering the same question twice keeps only the last set.
                            if (pregunta.IdsRespuestas != null)
                            {
                                // Matching is by option id, so only options recorded for this
                                // question in IdsRespuestas are removed from the shared list.
                                _vm!.Answers!.Respuestas.RemoveAll(r =>
                                    pregunta.IdsRespuestas.Any(x => x.IdRespuesta == r.IdPreguntaOpcion));
                            }

                            _vm!.Answers!.Respuestas.AddRange(respuestasPregunta);

                            // Updates the text bound in the question's cell.
                            pregunta.Respuestas = respuestas;
                            // Stored so the next tap on this question can pass the current
                            // selection to the options page, and so the removal step above knows
                            // which options to drop.
                            pregunta.IdsRespuestas = sen.Respuestas.Select(x => new IdsAndExtras
                            {
                                IdRespuesta = x.IdPreguntaOpcion,
                                TextoExtra = x.TextoExtraString
                            }).ToList();

                            pregunta = null;
                        }

                        // The options page is popped whether or not answers came back.
                        await Navigation.PopAsync();
                    });

                    // This path ends both subscriptions without changing any answer and without
                    // popping a page.
                    MessagingCenter.Subscribe<PreguntaOpcionesPage>(this, "CerrarOpcionesWA", sen =>
                    {
                        MessagingCenter.Unsubscribe<PreguntaOpcionesPage>(this, "CerrarOpciones");
                        MessagingCenter.Unsubscribe<PreguntaOpcionesPage>(this, "CerrarOpcionesWA");
                    });

                    // Passes the current selection and the consult flag, so the options page opens
                    // with earlier choices and in the same mode as this page.
                    await Navigation.PushAsync(new PreguntaOpcionesPage(pregunta.IdPregunta, pregunta.Nombre,
                        pregunta.Multiple, pregunta.IdsRespuestas, _vm!.IsConsulta));
                }
            }
        }

        /// <summary>
        /// Being protected virtual, a derived page can override how GoHome is raised.
        /// </summary>
        protected virtual void OnGoHome()
        {
            GoHome?.Invoke(this, EventArgs.Empty);
        }

        private void EstadoPicker_OnSelectedIndexChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Clears the other toggle first, then reads Femenino as it stands when the handler runs:
        /// if it is set, Sexo becomes "F", otherwise the empty string, so unticking it clears the
        /// stored sex.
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
        /// Mirror of Femenino_OnClicked: clears Femenino and writes "M" or the empty string
        /// depending on Masculino.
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

        /// <summary>
        /// Cell for open questions: a bold label bound to Nombre above an Entry bound to Respuestas
        /// and IsEnabled.
        /// </summary>
        private ViewCell CreatePreguntaCell()
        {
            var viewCell = new ViewCell();

            var grid = new Grid
            {
                HeightRequest = 75,
                Margin = new Thickness(0, 5, 0, 5)
            };

            var stackLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.Start
            };

            var label = new Label();
            label.SetBinding(Label.TextProperty, "Nombre");
            label.FontSize = 10;
            label.FontAttributes = FontAttributes.Bold;
            label.Margin = new Thickness(10, 0, 10, 0);
            object borderTextColor;
            // The page's resources are searched first, then the application's; if neither has the
            // key, the label keeps its default color.
            if (Resources.TryGetValue("BorderTextColor", out borderTextColor)
                || Application.Current.Resources.TryGetValue("BorderTextColor", out borderTextColor))
            {
                label.TextColor = (Color)borderTextColor;
            }
            stackLayout.Children.Add(label);

            var entry = new Entry();
            entry.Margin = new Thickness(10, 0, 10, 0);
            entry.Placeholder = "";
            entry.SetBinding(VisualElement.IsEnabledProperty, "IsEnabled");
            // Entry.Text binds two-way by default, so typed text is written back into the
            // question's Respuestas.
            entry.SetBinding(Entry.TextProperty, "Respuestas");
            entry.Keyboard = Keyboard.Text;
            stackLayout.Children.Add(entry);

            grid.Children.Add(stackLayout);
            viewCell.View = grid;
            return viewCell;
        }

        /// <summary>
        /// Each group header shows the group's Grupo text; a dynamic resource is used for the
        /// color, so it follows changes to SecondaryTextColor at run time.
        /// </summary>
        DataTemplate CreateGroupHeaderTemplate()
        {
            return new DataTemplate(() =>
            {
                var label = new Label
                {
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    Margin = new Thickness(0, 10, 0, 10),
                    FontAttributes = FontAttributes.Bold,
                    VerticalTextAlignment = TextAlignment.Center,
                    FontSize = 20
                };
                label.SetBinding(Label.TextProperty, "Grupo");
                label.SetDynamicResource(Label.TextColorProperty, "SecondaryTextColor");

                var stack = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HeightRequest = 45
                };
                stack.Children.Add(label);

                var grid = new Grid
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HeightRequest = 45,
                    Margin = new Thickness(10)
                };
                grid.Children.Add(stack);

                return new ViewCell { View = grid };
            });
        }

        /// <summary>
        /// Footer holding the save button: it is visible only when IsConsulta is false, through the
        /// negating converter, and it runs EnviarRespuestasCommand.
        /// </summary>
        DataTemplate CreateSaveFooterTemplate()
        {
            return new DataTemplate(() =>
            {
                var button = new GradientButton
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                button.SetValue(GradientButton.TextProperty, AppResources.GuardarCambios);
                button.SetBinding(VisualElement.IsVisibleProperty,
                    new Binding("IsConsulta", converter: (IValueConverter)FindResource("NegateBooleanConverter")));
                button.SetBinding(GradientButton.CommandProperty, "EnviarRespuestasCommand");

                var stack = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                stack.Children.Add(button);

                var grid = new Grid
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.EndAndExpand
                };
                grid.Children.Add(stack);

                return grid;
            });
        }

        /// <summary>
        /// Same lookup order as in CreatePreguntaCell, page first and then application; returns
        /// null when neither dictionary holds the key.
        /// </summary>
        object FindResource(string key)
        {
            object value;
            if (Resources != null && Resources.TryGetValue(key, out value))
                return value;
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            return null;
        }
    }
}
