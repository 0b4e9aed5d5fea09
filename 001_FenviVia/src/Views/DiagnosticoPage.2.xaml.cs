using System;

using FenviVia.Resources;
using FenviVia.Views.Common;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page;

namespace FenviVia.Views
{
	[XamlCompilation(Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
	public partial class DiagnosticoPage : ContentPage
	{
		public DiagnosticoPage ()
		{
            // Safe-area setting is repeated inside InitializeComponent.
            this.On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);
            InitializeComponent ();
		}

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

        private static void AddPuntoTratamiento(AbsoluteLayout layout, PuntoTratamiento punto, Rectangle bounds, EventHandler clicked)
        {
            // Bounds are absolute device-independent units inside the 438x800 layout, matching the
            // silhouette image, so a point at (197, 90, 50, 50) stays over the neck only while
            // both keep those sizes.
            AbsoluteLayout.SetLayoutBounds(punto, bounds);
            punto.CheckedBackgroudColor = (Color)GetStaticResource("BorderTextColor");
            punto.Clicked += clicked;
            punto.UncheckedBackgroudColor = (Color)GetStaticResource("TranslucidWhite");
            layout.Children.Add(punto);
        }

        private static object GetStaticResource(string key)
        {
            // Throws KeyNotFoundException when the key is absent from application resources,
            // including style and color keys used above.
            return Application.Current.Resources[key];
        }
        }
}
