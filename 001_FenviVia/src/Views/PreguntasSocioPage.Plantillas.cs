/*
 * Builds the question page entirely in code rather than from markup, then loads its questions
 * through the view model. InitializeComponent registers the item templates and a selector that
 * picks one per question, lays out a header, a grouped question list and a loading overlay, and
 * binds them to the view model's Preguntas and IsLoading. The constructor must call
 * InitializeComponent before UpdateFlowListView, because that method animates the list it creates.
 * Tapping a multiple-choice question records an answer on it.
 */
using FenviVia.Converters;
using FenviVia.Helpers;
using FenviVia.Models;
using FenviVia.Resources;
using FenviVia.ViewModels;
using FenviVia.Views.Common;
using Xamarin.Forms;

namespace FenviVia.Views
{
	public partial class PreguntasSocioPage : ContentPage
	{
		/// <summary>
		/// Kept as a field so UpdateFlowListView can animate the list after loading.
		/// </summary>
		ListView LvPreguntas;

		PreguntasSocioViewModel viewModel;
		public PreguntasSocioPage()
		{
			InitializeComponent ();
			// The bindings made in InitializeComponent take effect once this context is assigned.
			BindingContext = viewModel = new PreguntasSocioViewModel ();

			// Not awaited, so the constructor returns before the questions arrive.
			UpdateFlowListView ();
		}

		void InitializeComponent ()
		{
			var preguntaMultipleTemplate = new DataTemplate (CreatePreguntaMultipleTemplate);
			var preguntaAbiertaTemplate = new DataTemplate (CreatePreguntaAbiertaTemplate);
			// Each list item gets the open-answer or multiple-choice template through this
			// selector.
			var preguntaTemplateSelector = new PreguntaDataTemplateSelector {
				PreguntaAbiertaTemplate = preguntaAbiertaTemplate,
				PreguntaMultipleTemplate = preguntaMultipleTemplate
			};

			Resources = new ResourceDictionary {
				{ "PreguntaMultipleTemplate", preguntaMultipleTemplate },
				{ "PreguntaAbiertaTemplate", preguntaAbiertaTemplate },
				{ "PreguntaTemplateSelector", preguntaTemplateSelector },
				{ "NegateBooleanConverter", new NegateBooleanConverter () }
			};

			BackgroundColor = new Color (0, 0, 0, 0.06666667014360428);
			Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea (this, true);

			var mainGrid = new Grid {
				RowSpacing = 0,
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand
			};
			// Row 0 sizes to the navigation bar and row 1 takes the remaining height for the list.
			mainGrid.RowDefinitions.Add (new RowDefinition { Height = GridLength.Auto });
			mainGrid.RowDefinitions.Add (new RowDefinition { Height = GridLength.Star });

			var headerImage = new Image {
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Source = "main_button.png",
				Margin = new Thickness (0, -50, 0, 0),
				HeightRequest = 100,
				VerticalOptions = LayoutOptions.Start,
				Aspect = Aspect.AspectFill
			};
			Grid.SetRow (headerImage, 0);
			Grid.SetRowSpan (headerImage, 2);
			mainGrid.Children.Add (headerImage);

			var navigationLabel = new MainLabelNavigation ();
			Grid.SetRow (navigationLabel, 0);
			navigationLabel.SetValue (MainLabelNavigation.LabelTextProperty, AppResources.CompletaPerfil);
			navigationLabel.SetValue (MainLabelNavigation.IsVisibleTextProperty, true);
			navigationLabel.SetValue (MainLabelNavigation.IsVisibleExtraButtonProperty, false);
			mainGrid.Children.Add (navigationLabel);

			var listGrid = new Grid {
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand,
				Margin = new Thickness (0),
				RowSpacing = 5
			};
			Grid.SetRow (listGrid, 1);
			listGrid.RowDefinitions.Add (new RowDefinition { Height = GridLength.Star });

			// RetainElement keeps one cell per item instead of reusing cells across items.
			LvPreguntas = new ListView (ListViewCachingStrategy.RetainElement) {
				StyleId = "LvPreguntas",
				HorizontalOptions = LayoutOptions.FillAndExpand,
				BackgroundColor = Color.Transparent,
				SeparatorVisibility = SeparatorVisibility.None,
				HasUnevenRows = true,
				IsGroupingEnabled = true,
				GroupDisplayBinding = new Binding ("Grupo"),
				VerticalOptions = LayoutOptions.FillAndExpand,
				ItemTemplate = preguntaTemplateSelector,
				HeaderTemplate = new DataTemplate (CreateHeaderTemplate),
				GroupHeaderTemplate = new DataTemplate (CreateGroupHeaderTemplate),
				FooterTemplate = new DataTemplate (CreateFooterTemplate)
			};
			Grid.SetRow (LvPreguntas, 0);
			LvPreguntas.ItemTapped += ListView_OnItemTapped;
			LvPreguntas.SetBinding (ListView.ItemsSourceProperty, "Preguntas");
			LvPreguntas.SetDynamicResource (ListView.SeparatorColorProperty, "ListViewSeparatorColor");
			// Binding to "." gives the header and footer templates the whole view model rather
			// than a single property.
			LvPreguntas.SetBinding (ListView.HeaderProperty, ".");
			LvPreguntas.SetBinding (ListView.FooterProperty, ".");
			listGrid.Children.Add (LvPreguntas);
			mainGrid.Children.Add (listGrid);

			// Added last in row 1, so it is drawn over the list while IsLoading is true.
			var activityIndicator = new CustomActivityIndicator {
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand
			};
			Grid.SetRow (activityIndicator, 1);
			activityIndicator.SetBinding (IsVisibleProperty, "IsLoading");
			mainGrid.Children.Add (activityIndicator);

			Content = mainGrid;
		}

		void ListView_OnItemTapped (object sender, ItemTappedEventArgs e)
		{
			// Taps on anything that is not a question are ignored.
			if ( !( e.Item is Pregunta pregunta ) ) return;

			// Only multiple-choice questions respond to a tap; other types fall through with no
			// effect.
			if ( pregunta.Tipo == TipoPregunta.MULTIPLE ) {
				RespuestaSocio respuesta = ( RespuestaSocio )e.Item;
				pregunta.SetAnswer ( respuesta );
				( (ListView )sender ).SelectedItem = null;
				return;
			}

		}

		async void UpdateFlowListView()
		{
			await viewModel.GetPreguntasFiltered (1);
			// Runs only after the questions have finished loading.
			await LvPreguntas.FadeTo (1, 350);
		}

	}
}
