/*
 * Shows a patient's body diagram with one tappable treatment point per body area, backed by a
 * DiagnosticoViewModel that holds the patient and the treatment list. Tapping a point takes that
 * area's treatments, marks those with any dose above zero as selected, and pushes a
 * TratamientoPage. When that page raises OnClose, its edited doses are copied back into the view
 * model's treatments, matched by IdAreaTratamiento, and the point's checked state is recomputed.
 * The view model signals through PropertyChanged: "RecargaTratamientos" checks points from its
 * data and "Close" pops the page.
 */
using System;
using System.Threading.Tasks;
using FenviVia.Resources;
using FenviVia.ViewModel;
using FenviVia.Views.Common;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page;
using System.Linq;
using FenviVia.Entities;

namespace FenviVia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DiagnosticoPage : ContentPage
    {
        /// <summary>
        /// The most recently opened treatment page; View_OnClose and ActualizarTratamientosView
        /// read its Tratamientos and Area, so it must stay set until that page closes.
        /// </summary>
        private TratamientoPage view;
        /// <summary>
        /// Null when the parameterless constructor is used; every handler that reads patient or
        /// treatment data goes through it.
        /// </summary>
        private DiagnosticoViewModel _vm;

        // Controls built by InitializeComponent below; the page has no XAML.
        private PuntoTratamiento PuntoCuello, PuntoHombroIzquierdo, PuntoHombroDerecho, PuntoCodoIzquierdo, PuntoCodoDerecho,
            PuntoMunecaIzquierda, PuntoMunecaDerecha, PuntoTorax, PuntoLumbar, PuntoPelvis, PuntoCaderaIzquierda, PuntoCaderaDerecha,
            PuntoRodillaIzquierda, PuntoRodillaDerecha, PuntoTobilloIzquierdo, PuntoTobilloDerecho, PuntoPieIzquierdo, PuntoPieDerecho;
        /// <summary>
        /// Kept as a field, unlike the profile button, though only InitializeComponent uses it
        /// here.
        /// </summary>
        private RoundedButton BtnCuestionario;
        private GradientButton ButtonAceptar;
        private GradientButtonSec ButtonCancelar;

        /// <summary>
        /// Builds the layout without creating a view model or setting a binding context, so the
        /// bound photo, name, commands and IsLoading have nothing to read.
        /// </summary>
        public DiagnosticoPage ()
        {
            this.On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);
            InitializeComponent ();
        }

        public DiagnosticoPage(long idPaciente, long idEvento)
        {
            // The system navigation bar is hidden; the MainLabelNavigation header built in
            // InitializeComponent takes its place.
            NavigationPage.SetHasNavigationBar(this, false);
            // Must run before the PropertyChanged subscription, because that handler writes to the
            // point fields this call creates.
            InitializeComponent();

            _vm = new DiagnosticoViewModel(idPaciente, idEvento);
            _vm.PropertyChanged += _vm_PropertyChanged;
            // Set after the layout exists; the bindings created in InitializeComponent resolve
            // once this context is assigned.
            BindingContext = _vm;
        }

        private void _vm_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only sets points to checked; it never unchecks one, so a reload after a dose was
            // cleared leaves that point checked.
            if (e.PropertyName == "RecargaTratamientos")
            {
                ActualizarTratamientosViewModel();
            }

            if (e.PropertyName == "Close")
            {
                this.Navigation.PopAsync();
            }
        }

        /// <summary>
        /// Filters by the exact area string, so a string with no matching treatments opens the page
        /// with an empty list.
        /// </summary>
        private async void OpenTratamiento(string area)
        {
            var tratamientos = _vm.Tratamientos.Where(x => x.Area.Area == area).ToList();
            foreach (var t in tratamientos)
            {
                // A treatment counts as enabled when any of its five dose fields is positive;
                // ActualizarTratamientosViewModel uses the same rule, so the two must change
                // together.
                var habilitada = (t.Lidoca1Bicarb > 0 || t.Dextrose5 > 0 || t.Dextrose15 > 0 || t.Dextrose25 > 0 || t.Prp > 0);
                if (habilitada)
                {
                    // Sets the flag on the shared Area object of the view model's own treatment,
                    // not on a copy made by ToList, which copies only the references.
                    t.Area.Seleccionado = true;
                }
            }
            view = new TratamientoPage(tratamientos, area, _vm.Paciente.Nombre, _vm.IdEvento);
            // Subscribed per opened page and removed in View_OnClose, so each page's close is
            // handled once.
            view.OnClose += View_OnClose;
            await this.Navigation.PushAsync(view);
        }

        private void View_OnClose(object sender, EventArgs e)
        {
            // Unsubscribes before the copy-back so this page instance can no longer trigger it.
            view.OnClose -= View_OnClose;
            // This async void call runs its copy loop synchronously up to the delay, so the view
            // model is updated before PopAsync starts; the point itself changes about a second
            // later.
            ActualizarTratamientosView();
            Navigation.PopAsync();
        }

        /// <summary>
        /// Walks every treatment and checks the point of each area that has an enabled treatment.
        /// For example, a "rodilla derecha" treatment with Prp = 2 and the other doses 0 sets
        /// PuntoRodillaDerecha.Checked. Areas with no enabled treatment keep whatever state they
        /// had.
        /// </summary>
        private void ActualizarTratamientosViewModel()
        {
            foreach (var tratamiento in _vm.Tratamientos)
            {
                var habilitada = (tratamiento.Lidoca1Bicarb > 0 || tratamiento.Dextrose5 > 0 || tratamiento.Dextrose15 > 0 || tratamiento.Dextrose25 > 0 || tratamiento.Prp > 0);
                if ((tratamiento.Area.Area == "cuello") && habilitada)
                {
                    PuntoCuello.Checked = true;
                }
                if ((tratamiento.Area.Area == "hombro izquierdo") && habilitada)
                {
                    PuntoHombroIzquierdo.Checked = true;
                }
                if ((tratamiento.Area.Area == "hombro derecho") && habilitada)
                {
                    PuntoHombroDerecho.Checked = true;
                }
                if ((tratamiento.Area.Area == "codo izquierdo") && habilitada)
                {
                    PuntoCodoIzquierdo.Checked = true;
                }
                if ((tratamiento.Area.Area == "codo derecho") && habilitada)
                {
                    PuntoCodoDerecho.Checked = true;
                }
                if ((tratamiento.Area.Area == "muñeca izquierda") && habilitada)
                {
                    PuntoMunecaIzquierda.Checked = true;
                }
                if ((tratamiento.Area.Area == "muñeca derecha") && habilitada)
                {
                    PuntoMunecaDerecha.Checked = true;
                }
                if ((tratamiento.Area.Area == "torax") && habilitada)
                {
                    PuntoTorax.Checked = true;
                }
                if ((tratamiento.Area.Area == "lumbar") && habilitada)
                {
                    PuntoLumbar.Checked = true;
                }
                if ((tratamiento.Area.Area == "pelvis") && habilitada)
                {
                    PuntoPelvis.Checked = true;
                }
                if ((tratamiento.Area.Area == "cadera izquierda") && habilitada)
                {
                    PuntoCaderaIzquierda.Checked = true;
                }
                if ((tratamiento.Area.Area == "cadera derecha") && habilitada)
                {
                    PuntoCaderaDerecha.Checked = true;
                }
                if ((tratamiento.Area.Area == "rodilla izquierda") && habilitada)
                {
                    PuntoRodillaIzquierda.Checked = true;
                }
                if ((tratamiento.Area.Area == "rodilla derecha") && habilitada)
                {
                    PuntoRodillaDerecha.Checked = true;
                }
                if ((tratamiento.Area.Area == "tobillo izquierdo") && habilitada)
                {
                    PuntoTobilloIzquierdo.Checked = true;
                }
                if ((tratamiento.Area.Area == "tobillo derecho") && habilitada)
                {
                    PuntoTobilloDerecho.Checked = true;
                }
                if ((tratamiento.Area.Area == "pie izquierdo") && habilitada)
                {
                    PuntoPieIzquierdo.Checked = true;
                }
                if ((tratamiento.Area.Area == "pie derecho") && habilitada)
                {
                    PuntoPieDerecho.Checked = true;
                }
            }
        }

        /// <summary>
        /// Copies the closed page's values into the view model. For each of its treatments, the
        /// view model entry with the same IdAreaTratamiento takes the five doses when
        /// Area.Seleccionado is true, or has them reset to 0 when not. Observaciones are copied in
        /// both cases. The area's point ends up checked only if at least one treatment was
        /// selected, so two treatments with one selected gives true and none gives false.
        /// </summary>
        private async void ActualizarTratamientosView()
        {
            var algunSeleccionado = false;
            foreach (var tratamiento in view.Tratamientos)
            {
                // FirstOrDefault gives null when no view model treatment has that id, and the
                // assignments below then throw.
                var fTratamiento = _vm.Tratamientos.FirstOrDefault(x => x.IdAreaTratamiento == tratamiento.IdAreaTratamiento);
                if (tratamiento.Area.Seleccionado)
                {
                    fTratamiento.Lidoca1Bicarb = tratamiento.Lidoca1Bicarb;
                    fTratamiento.Dextrose5 = tratamiento.Dextrose5;
                    fTratamiento.Dextrose15 = tratamiento.Dextrose15;
                    fTratamiento.Dextrose25 = tratamiento.Dextrose25;
                    fTratamiento.Prp = tratamiento.Prp;
                    fTratamiento.Observaciones = tratamiento.Observaciones;

                    algunSeleccionado = true;
                }
                else
                {
                    fTratamiento.Lidoca1Bicarb = 0;
                    fTratamiento.Dextrose5 = 0;
                    fTratamiento.Dextrose15 = 0;
                    fTratamiento.Dextrose25 = 0;
                    fTratamiento.Prp = 0;
                    fTratamiento.Observaciones = tratamiento.Observaciones;
                }
            }

            // Waits one second before touching the point, so the check change happens after the
            // treatment page has been popped.
            await Task.Delay(1000);

            // Only the point whose area string equals view.Area is updated; an area with no
            // matching branch leaves every point unchanged.
            if (view.Area == "cuello")
            {
                PuntoCuello.Checked = algunSeleccionado;
            }
            if (view.Area == "hombro izquierdo")
            {
                PuntoHombroIzquierdo.Checked = algunSeleccionado;
            }
            if (view.Area == "hombro derecho")
            {
                PuntoHombroDerecho.Checked = algunSeleccionado;
            }
            if (view.Area == "codo izquierdo")
            {
                PuntoCodoIzquierdo.Checked = algunSeleccionado;
            }
            if (view.Area == "codo derecho")
            {
                PuntoCodoDerecho.Checked = algunSeleccionado;
            }
            if (view.Area == "muñeca izquierda")
            {
                PuntoMunecaIzquierda.Checked = algunSeleccionado;
            }
            if (view.Area == "muñeca derecha")
            {
                PuntoMunecaDerecha.Checked = algunSeleccionado;
            }
            if (view.Area == "torax")
            {
                PuntoTorax.Checked = algunSeleccionado;
            }
            if (view.Area == "lumbar")
            {
                PuntoLumbar.Checked = algunSeleccionado;
            }
            if (view.Area == "pelvis")
            {
                PuntoPelvis.Checked = algunSeleccionado;
            }
            if (view.Area == "cadera izquierda")
            {
                PuntoCaderaIzquierda.Checked = algunSeleccionado;
            }
            if (view.Area == "cadera derecha")
            {
                PuntoCaderaDerecha.Checked = algunSeleccionado;
            }
            if (view.Area == "rodilla izquierda")
            {
                PuntoRodillaIzquierda.Checked = algunSeleccionado;
            }
            if (view.Area == "rodilla derecha")
            {
                PuntoRodillaDerecha.Checked = algunSeleccionado;
            }
            if (view.Area == "tobillo izquierdo")
            {
                PuntoTobilloIzquierdo.Checked = algunSeleccionado;
            }
            if (view.Area == "tobillo derecho")
            {
                PuntoTobilloDerecho.Checked = algunSeleccionado;
            }
            if (view.Area == "pie izquierdo")
            {
                PuntoPieIzquierdo.Checked = algunSeleccionado;
            }
            if (view.Area == "pie derecho")
            {
                PuntoPieDerecho.Checked = algunSeleccionado;
            }
        }

        private void Cabeza_OnClicked(object sender, EventArgs e)
        {
            OpenTratamiento("cabeza");
        }

        private void Cuello_OnClicked(object sender, EventArgs e)
        {
            OpenTratamiento("cuello");
        }

        private void HombroIzquierdo_OnClicked(object sender, EventArgs e)
        {
            OpenTratamiento("hombro izquierdo");
        }

        private void HombroDerecho_OnClicked(object sender, EventArgs e)
        {
            OpenTratamiento("hombro derecho");
        }
        private void CodoIzquierdo_OnClicked(object sender, EventArgs e)
        {
            OpenTratamiento("codo izquierdo");
        }
        private void CodoDerecho_OnClicked(object sender, EventArgs e)
        {
            OpenTratamiento("codo derecho");
        }
        private void MunecaIzquierda_OnClicked(object sender, EventArgs e)
        {
            OpenTratamiento("muñeca izquierda");
        }
        private void MunecaDerecha_OnClicked(object sender, EventArgs e)
        {
            OpenTratamiento("muñeca derecha");
        }
        private void Torax_OnClicked(object sender, EventArgs e)
        {
            OpenTratamiento("torax");
        }
        private void Lumbar_OnClicked(object sender, EventArgs e)
        {
            OpenTratamiento("lumbar");
        }
        private void Pelvis_OnClicked(object sender, EventArgs e)
        {
            OpenTratamiento("pelvis");
        }
        private void CaderaIzquierda_OnClicked(object sender, EventArgs e)
        {
            OpenTratamiento("cadera izquierda");
        }
        private void CaderaDerecha_OnClicked(object sender, EventArgs e)
        {
            OpenTratamiento("cadera derecha");
        }
        private void RodillaIzquierda_OnClicked(object sender, EventArgs e)
        {
            OpenTratamiento("rodilla izquierda");
        }
        private void RodillaDerecha_OnClicked(object sender, EventArgs e)
        {
            OpenTratamiento("rodilla derecha");
        }
        private void TobilloIzquierdo_OnClicked(object sender, EventArgs e)
        {
            OpenTratamiento("tobillo izquierdo");
        }
        private void TobilloDerecho_OnClicked(object sender, EventArgs e)
        {
            OpenTratamiento("tobillo derecho");
        }
        private void PieIzquierdo_OnClicked(object sender, EventArgs e)
        {
            OpenTratamiento("pie izquierdo");
        }
        private void PieDerecho_OnClicked(object sender, EventArgs e)
        {
            OpenTratamiento("pie derecho");
        }


        /// <summary>
        /// Skips the push when a PreguntasSocioPage is already on the navigation or modal stack, so
        /// repeated taps open at most one.
        /// </summary>
        private void RoundedButton_OnClicked(object sender, EventArgs e)
        {
            if (this.Navigation.NavigationStack.All(x => x.GetType() != typeof(PreguntasSocioPage)) &&
                this.Navigation.ModalStack.All(x => x.GetType() != typeof(PreguntasSocioPage)))
            {
                Navigation.PushAsync(new PreguntasSocioPage(Settings.IdOrganizacionActual, _vm.Paciente.IdUsuario));
            }
        }

        /// <summary>
        /// Same guard for SeguimientosOrganizacion: the push happens only if neither stack holds
        /// one.
        /// </summary>
        private void BtnCuestionario_OnClicked(object sender, EventArgs e)
        {
            if (this.Navigation.NavigationStack.All(x => x.GetType() != typeof(SeguimientosOrganizacion)) &&
                this.Navigation.ModalStack.All(x => x.GetType() != typeof(SeguimientosOrganizacion)))
            {
                Navigation.PushAsync(new SeguimientosOrganizacion(Settings.IdOrganizacionActual, _vm.Paciente.IdUsuario));
            }
        }

        /// <summary>
        /// Builds the page in code. The main grid has four rows: a 44-unit header, the patient
        /// area, a star-sized scroll view, and the footer. The header image spans the first two
        /// rows and is pulled up 50 units. The body diagram is a 438 by 800 absolute layout with
        /// the silhouette image at that size, and each point is a 50 by 50 box in those same
        /// coordinates. Aceptar and Cancelar bind to view model commands. The activity indicator
        /// spans all rows and is added last, so it draws over everything while IsLoading is true.
        /// </summary>
        private void InitializeComponent()
        {
            this.On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);

            var mainGrid = new Grid();
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = 44 });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var headerImage = new Image
            {
                Margin = new Thickness(0, -50, 0, 0),
                Aspect = Aspect.AspectFill,
                HeightRequest = 100,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Source = "main_button.png",
                VerticalOptions = LayoutOptions.Start
            };
            Grid.SetRow(headerImage, 0);
            Grid.SetRowSpan(headerImage, 2);
            mainGrid.Children.Add(headerImage);

            var navigation = new MainLabelNavigation
            {
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(navigation, 0);
            navigation.SetValue(MainLabelNavigation.IsVisibleMenuProperty, false);
            navigation.SetValue(MainLabelNavigation.LabelTextProperty, AppResources.Diagnostico);
            mainGrid.Children.Add(navigation);

            var scrollView = new ScrollView
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Orientation = ScrollOrientation.Both,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(scrollView, 2);

            var contentGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            var patientGrid = new Grid
            {
                HeightRequest = 120,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(patientGrid, 0);
            patientGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            patientGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            patientGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            patientGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var photoImage = new Image
            {
                Aspect = Aspect.AspectFill,
                HeightRequest = 80,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start
            };
            Grid.SetRow(photoImage, 0);
            photoImage.SetBinding(Image.SourceProperty, "Paciente.Foto");
            patientGrid.Children.Add(photoImage);

            var nameLabel = new Label
            {
                Margin = new Thickness(10, 0),
                FontAttributes = FontAttributes.Bold,
                FontSize = 24,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                VerticalTextAlignment = TextAlignment.Center
            };
            Grid.SetRow(nameLabel, 0);
            Grid.SetColumn(nameLabel, 1);
            nameLabel.SetBinding(Label.TextProperty, "Paciente.Nombre");
            nameLabel.SetDynamicResource(Label.TextColorProperty, "PrimaryTextColor");
            patientGrid.Children.Add(nameLabel);

            var buttonsGrid = new Grid();
            Grid.SetRow(buttonsGrid, 1);
            Grid.SetColumn(buttonsGrid, 0);
            Grid.SetColumnSpan(buttonsGrid, 2);
            buttonsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50, GridUnitType.Star) });
            buttonsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50, GridUnitType.Star) });

            var profileButton = new RoundedButton
            {
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetColumn(profileButton, 0);
            profileButton.Clicked += RoundedButton_OnClicked;
            profileButton.Style = (Style)GetStaticResource("BlueRoundedButtonStyle");
            profileButton.SetValue(RoundedButton.TextProperty, AppResources.VerPerfil);
            buttonsGrid.Children.Add(profileButton);

            BtnCuestionario = new RoundedButton
            {
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetColumn(BtnCuestionario, 1);
            BtnCuestionario.Clicked += BtnCuestionario_OnClicked;
            BtnCuestionario.Style = (Style)GetStaticResource("SecodaryRoundedButtonStyle");
            BtnCuestionario.SetValue(RoundedButton.TextProperty, AppResources.VerSeguimientos);
            buttonsGrid.Children.Add(BtnCuestionario);

            patientGrid.Children.Add(buttonsGrid);
            contentGrid.Children.Add(patientGrid);

            var bodyLayout = new AbsoluteLayout
            {
                HeightRequest = 800,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                WidthRequest = 438
            };
            Grid.SetRow(bodyLayout, 1);

            var silhouetteImage = new Image
            {
                Source = "body_silhouette.png"
            };
            AbsoluteLayout.SetLayoutBounds(silhouetteImage, new Rectangle(0, 0, 438, 800));
            bodyLayout.Children.Add(silhouetteImage);

            PuntoCuello = new PuntoTratamiento();
            AddPuntoTratamiento(bodyLayout, PuntoCuello, new Rectangle(197, 90, 50, 50), Cuello_OnClicked);
            PuntoHombroIzquierdo = new PuntoTratamiento();
            AddPuntoTratamiento(bodyLayout, PuntoHombroIzquierdo, new Rectangle(120, 130, 50, 50), HombroIzquierdo_OnClicked);
            PuntoHombroDerecho = new PuntoTratamiento();
            AddPuntoTratamiento(bodyLayout, PuntoHombroDerecho, new Rectangle(280, 130, 50, 50), HombroDerecho_OnClicked);
            PuntoCodoIzquierdo = new PuntoTratamiento();
            AddPuntoTratamiento(bodyLayout, PuntoCodoIzquierdo, new Rectangle(100, 250, 50, 50), CodoIzquierdo_OnClicked);
            PuntoCodoDerecho = new PuntoTratamiento();
            AddPuntoTratamiento(bodyLayout, PuntoCodoDerecho, new Rectangle(290, 250, 50, 50), CodoDerecho_OnClicked);
            PuntoMunecaIzquierda = new PuntoTratamiento();
            AddPuntoTratamiento(bodyLayout, PuntoMunecaIzquierda, new Rectangle(80, 350, 50, 50), MunecaIzquierda_OnClicked);
            PuntoMunecaDerecha = new PuntoTratamiento();
            AddPuntoTratamiento(bodyLayout, PuntoMunecaDerecha, new Rectangle(310, 350, 50, 50), MunecaDerecha_OnClicked);
            PuntoTorax = new PuntoTratamiento();
            AddPuntoTratamiento(bodyLayout, PuntoTorax, new Rectangle(197, 200, 50, 50), Torax_OnClicked);
            PuntoLumbar = new PuntoTratamiento();
            AddPuntoTratamiento(bodyLayout, PuntoLumbar, new Rectangle(197, 280, 50, 50), Lumbar_OnClicked);
            PuntoPelvis = new PuntoTratamiento();
            AddPuntoTratamiento(bodyLayout, PuntoPelvis, new Rectangle(197, 350, 50, 50), Pelvis_OnClicked);
            PuntoCaderaIzquierda = new PuntoTratamiento();
            AddPuntoTratamiento(bodyLayout, PuntoCaderaIzquierda, new Rectangle(140, 370, 50, 50), CaderaIzquierda_OnClicked);
            PuntoCaderaDerecha = new PuntoTratamiento();
            AddPuntoTratamiento(bodyLayout, PuntoCaderaDerecha, new Rectangle(250, 370, 50, 50), CaderaDerecha_OnClicked);
            PuntoRodillaIzquierda = new PuntoTratamiento();
            AddPuntoTratamiento(bodyLayout, PuntoRodillaIzquierda, new Rectangle(150, 590, 50, 50), RodillaIzquierda_OnClicked);
            PuntoRodillaDerecha = new PuntoTratamiento();
            AddPuntoTratamiento(bodyLayout, PuntoRodillaDerecha, new Rectangle(240, 590, 50, 50), RodillaDerecha_OnClicked);
            PuntoTobilloIzquierdo = new PuntoTratamiento();
            AddPuntoTratamiento(bodyLayout, PuntoTobilloIzquierdo, new Rectangle(160, 710, 50, 50), TobilloIzquierdo_OnClicked);
            PuntoTobilloDerecho = new PuntoTratamiento();
            AddPuntoTratamiento(bodyLayout, PuntoTobilloDerecho, new Rectangle(230, 710, 50, 50), TobilloDerecho_OnClicked);
            PuntoPieIzquierdo = new PuntoTratamiento();
            AddPuntoTratamiento(bodyLayout, PuntoPieIzquierdo, new Rectangle(170, 750, 50, 50), PieIzquierdo_OnClicked);
            PuntoPieDerecho = new PuntoTratamiento();
            AddPuntoTratamiento(bodyLayout, PuntoPieDerecho, new Rectangle(230, 750, 50, 50), PieDerecho_OnClicked);

            contentGrid.Children.Add(bodyLayout);
            scrollView.Content = contentGrid;
            mainGrid.Children.Add(scrollView);

            var footerGrid = new Grid();
            Grid.SetRow(footerGrid, 3);
            footerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            footerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            ButtonAceptar = new GradientButton
            {
                Margin = new Thickness(0, 0, 0, 10),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.EndAndExpand
            };
            ButtonAceptar.SetBinding(GradientButton.CommandProperty, "AceptarCommand");
            ButtonAceptar.SetValue(GradientButton.TextProperty, AppResources.Aceptar);
            footerGrid.Children.Add(ButtonAceptar);

            ButtonCancelar = new GradientButtonSec
            {
                Margin = new Thickness(0, 0, 0, 10),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.EndAndExpand
            };
            Grid.SetColumn(ButtonCancelar, 1);
            ButtonCancelar.SetBinding(GradientButtonSec.CommandProperty, "CancelarCommand");
            ButtonCancelar.SetValue(GradientButtonSec.TextProperty, AppResources.Cancelar);
            footerGrid.Children.Add(ButtonCancelar);

            mainGrid.Children.Add(footerGrid);

            var activityIndicator = new CustomActivityIndicator
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(activityIndicator, 0);
            Grid.SetRowSpan(activityIndicator, 4);
            activityIndicator.SetBinding(VisualElement.IsVisibleProperty, "IsLoading");
            mainGrid.Children.Add(activityIndicator);

            Content = mainGrid;
        }

        /// <summary>
        /// Places a point at fixed coordinates, wires its tap handler and sets its checked and
        /// unchecked colors from application resources.
        /// </summary>
        private static void AddPuntoTratamiento(AbsoluteLayout layout, PuntoTratamiento punto, Rectangle bounds, EventHandler clicked)
        {
            AbsoluteLayout.SetLayoutBounds(punto, bounds);
            // The cast throws if the key is missing or holds something other than a Color.
            punto.CheckedBackgroudColor = (Color)GetStaticResource("BorderTextColor");
            punto.Clicked += clicked;
            punto.UncheckedBackgroudColor = (Color)GetStaticResource("TranslucidWhite");
            layout.Children.Add(punto);
        }

        private static object GetStaticResource(string key)
        {
            // Looks only in the application-level dictionary, not in the page's own resources, and
            // needs Application.Current to be set; the indexer throws for a missing key.
            return Application.Current.Resources[key];
        }
    }
}
