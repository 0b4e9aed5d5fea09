using FenviVia.Resources;
using FenviVia.Views.Common;
using Xamarin.Forms;

namespace FenviVia.Views {
	public partial class TratamientoPage : Xamarin.Forms.ContentPage {
		
		/// <summary>
		/// Activity indicator is added last and spans all three rows so it overlays the page.
		/// </summary>
		private void InitializeComponent() {
			var tratamientoPage = this;
			tratamientoPage.SetValue (Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);

			var grid = new Grid ();
			grid.RowDefinitions.Add (new RowDefinition { Height = new GridLength (44) });
			grid.RowDefinitions.Add (new RowDefinition { Height = new GridLength (1, GridUnitType.Star) });
			grid.RowDefinitions.Add (new RowDefinition { Height = GridLength.Auto });

			var image = new Image {
				Margin = new Thickness (0, -50, 0, 0),
				Aspect = Aspect.AspectFill,
				HeightRequest = 100,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Source = ImageSource.FromFile ("main_button.png"),
				VerticalOptions = LayoutOptions.Start
			};
			Grid.SetRow (image, 0);
			Grid.SetRowSpan (image, 2);
			grid.Children.Add (image);

			var navigation = new MainLabelNavigation { HorizontalOptions = LayoutOptions.FillAndExpand };
			navigation.SetValue (MainLabelNavigation.IsVisibleMenuProperty, false);
			navigation.SetValue (MainLabelNavigation.LabelTextProperty, AppResources.Tratamiento);
			Grid.SetRow (navigation, 0);
			grid.Children.Add (navigation);

			var listaGrid = new Grid ();
			Grid.SetRow (listaGrid, 1);

			var lista = new ListView (ListViewCachingStrategy.RecycleElement) {
				Margin = new Thickness (10),
				HorizontalOptions = LayoutOptions.FillAndExpand,
				SelectionMode = ListViewSelectionMode.None,
				SeparatorColor = (Color)Application.Current.Resources["ListViewSeparatorColor"],
				SeparatorVisibility = SeparatorVisibility.None,
				VerticalOptions = LayoutOptions.FillAndExpand
			};
			lista.SetBinding (ListView.FooterProperty, new Binding ("."));
			lista.SetBinding (ListView.HeaderProperty, new Binding ("."));
			lista.SetBinding (ListView.ItemsSourceProperty, new Binding ("Tratamientos"));

			var headerLoader = new HeaderTemplateLoader { root = tratamientoPage };
			var headerTemplate = new DataTemplate (headerLoader.LoadDataTemplate);
			headerLoader.parentValues = new object[] { headerTemplate, lista, listaGrid, grid, tratamientoPage };
			lista.HeaderTemplate = headerTemplate;

			var itemLoader = new ItemTemplateLoader { root = tratamientoPage };
			var itemTemplate = new DataTemplate (itemLoader.LoadDataTemplate);
			itemLoader.parentValues = new object[] { itemTemplate, lista, listaGrid, grid, tratamientoPage };
			lista.ItemTemplate = itemTemplate;

			var footerLoader = new FooterTemplateLoader { root = tratamientoPage };
			var footerTemplate = new DataTemplate (footerLoader.LoadDataTemplate);
			footerLoader.parentValues = new object[] { footerTemplate, lista, listaGrid, grid, tratamientoPage };
			lista.FooterTemplate = footerTemplate;

			listaGrid.Children.Add (lista);
			grid.Children.Add (listaGrid);

			var buttonsGrid = new Grid ();
			Grid.SetRow (buttonsGrid, 2);
			buttonsGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (1, GridUnitType.Star) });
			buttonsGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (1, GridUnitType.Star) });

			var buttonAceptar = new GradientButton ();
			buttonAceptar.SetValue (View.MarginProperty, new Thickness (0, 0, 0, 10));
			buttonAceptar.SetBinding (GradientButton.CommandProperty, new Binding ("AceptarCommand"));
			buttonAceptar.SetValue (View.HorizontalOptionsProperty, LayoutOptions.FillAndExpand);
			buttonAceptar.SetValue (GradientButton.TextProperty, AppResources.Aceptar);
			buttonAceptar.SetValue (View.VerticalOptionsProperty, LayoutOptions.EndAndExpand);
			buttonsGrid.Children.Add (buttonAceptar);

			var buttonCancelar = new GradientButtonSec ();
			Grid.SetColumn (buttonCancelar, 1);
			buttonCancelar.SetValue (View.MarginProperty, new Thickness (0, 0, 0, 10));
			buttonCancelar.SetBinding (GradientButtonSec.CommandProperty, new Binding ("CancelarCommand"));
			buttonCancelar.SetValue (View.HorizontalOptionsProperty, LayoutOptions.FillAndExpand);
			buttonCancelar.SetValue (GradientButtonSec.TextProperty, AppResources.Cancelar);
			buttonCancelar.SetValue (View.VerticalOptionsProperty, LayoutOptions.EndAndExpand);
			buttonsGrid.Children.Add (buttonCancelar);

			grid.Children.Add (buttonsGrid);

			var activityIndicator = new CustomActivityIndicator {
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand
			};
			Grid.SetRow (activityIndicator, 0);
			Grid.SetRowSpan (activityIndicator, 3);
			activityIndicator.SetBinding (VisualElement.IsVisibleProperty, new Binding ("IsLoading"));
			grid.Children.Add (activityIndicator);

			Lista = lista;
			ButtonAceptar = buttonAceptar;
			ButtonCancelar = buttonCancelar;

			tratamientoPage.Content = grid;
		}

		private sealed partial class HeaderTemplateLoader {
			/// <summary>
			/// Template objects, list, grids and page the header template is built under.
			/// </summary>
			internal object[] parentValues;
			internal TratamientoPage root;
		}
	}
}
