using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

using FenviVia.Models;
using FenviVia.Resources;
using FenviVia.Views.Common;

namespace FenviVia.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class TratamientoPage : ContentPage
	{
		public TratamientoPage ()
		{
			InitializeComponent ();
        }

        private DataTemplate CreateTratamientoTemplate()
        {
            // The factory runs once for each item the template creates, so every instance gets its
            // own controls, name scope and handler subscription.
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    Margin = new Thickness(10, 0),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                // Each instance gets its own name scope, so registering "LblDolor" in many
                // instances causes no duplicate-name clash.
                var nameScope = new NameScope();
                NameScope.SetNameScope(grid, nameScope);

                // There are nine Auto rows, for rows 0 to 8. Adding a section with SetRow past 8
                // needs another row here.
                for (int i = 0; i < 9; i++)
                    grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                grid.Children.Add(CreateSectionLabel(AppResources.Paciente, 0));

                var nombreLabel = new Label
                {
                    FontAttributes = FontAttributes.Bold,
                    FontSize = 20
                };
                Grid.SetRow(nombreLabel, 1);
                nombreLabel.SetBinding(Label.TextProperty, "NombrePaciente");
                nombreLabel.SetDynamicResource(Label.TextColorProperty, "PrimaryTextColor");
                grid.Children.Add(nombreLabel);

                grid.Children.Add(CreateSectionLabel(AppResources.DiagnosticoTratamiento, 2));

                var diagnosticoEditor = new Editor { AutoSize = EditorAutoSizeOption.TextChanges };
                Grid.SetRow(diagnosticoEditor, 3);
                diagnosticoEditor.SetBinding(Editor.TextProperty, "Tratamiento.Diagnostico");
                grid.Children.Add(diagnosticoEditor);

                grid.Children.Add(CreateSectionLabel(AppResources.NivelElegible, 4));

                var nivelGrid = new Grid
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                Grid.SetRow(nivelGrid, 5);
                // The two Star columns share the leftover width equally, which keeps the
                // Auto-sized rating centered between the two end labels.
                nivelGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                nivelGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                nivelGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

                var pobreLabel = new Label
                {
                    FontAttributes = FontAttributes.Bold,
                    FontSize = 17,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    HorizontalTextAlignment = TextAlignment.Start,
                    Text = AppResources.Pobre,
                    TextColor = Color.Black,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    VerticalTextAlignment = TextAlignment.Center
                };
                Grid.SetColumn(pobreLabel, 0);
                nivelGrid.Children.Add(pobreLabel);

                var nivelView = new NivelView { HorizontalOptions = LayoutOptions.FillAndExpand };
                Grid.SetColumn(nivelView, 1);
                nivelView.SetBinding(NivelView.RatingProperty, "Tratamiento.NivelElegible");
                // The rating size is fixed here rather than bound, so it is the same in every
                // instance.
                nivelView.SetValue(NivelView.SizeProperty, 50);
                nivelGrid.Children.Add(nivelView);

                var buenoLabel = new Label
                {
                    FontAttributes = FontAttributes.Bold,
                    FontSize = 17,
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    HorizontalTextAlignment = TextAlignment.End,
                    Text = AppResources.Bueno,
                    TextColor = Color.Black,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    VerticalTextAlignment = TextAlignment.Center
                };
                Grid.SetColumn(buenoLabel, 2);
                nivelGrid.Children.Add(buenoLabel);

                grid.Children.Add(nivelGrid);

                grid.Children.Add(CreateSectionLabel(AppResources.RangoDolor, 6));

                var dolorStack = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Orientation = StackOrientation.Horizontal
                };
                Grid.SetRow(dolorStack, 7);

                var lblDolor = new Label
                {
                    StyleId = "LblDolor",
                    FontAttributes = FontAttributes.Bold,
                    FontSize = 24,
                    TextColor = Color.Black
                };
                // This label is registered by name so code can look it up through the instance's
                // name scope. StyleId alone does not make it findable.
                nameScope.RegisterName("LblDolor", lblDolor);
                // The label and the slider bind to the same Tratamiento.Dolor path, so the label
                // shows the slider's value as the slider moves.
                lblDolor.SetBinding(Label.TextProperty, "Tratamiento.Dolor");
                dolorStack.Children.Add(lblDolor);

                // Maximum comes before Minimum in this initializer, so the range is never set with
                // its minimum above its maximum. The slider keeps the pain value within 1 to 10.
                var dolorSlider = new Slider
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Maximum = 10,
                    MaximumTrackColor = Color.DarkGray,
                    Minimum = 1,
                    MinimumTrackColor = (Color)Application.Current.Resources["AccentColor"]
                };
                // The handler is attached before the binding. Applying the bound value can then
                // raise ValueChanged even before the user touches the slider.
                dolorSlider.ValueChanged += Slider_OnValueChanged;
                dolorSlider.SetBinding(Slider.ValueProperty, "Tratamiento.Dolor");
                dolorStack.Children.Add(dolorSlider);

                grid.Children.Add(dolorStack);

                grid.Children.Add(CreateSectionLabel(AppResources.Tratamientos, 8));

                return grid;
            });
        }

        private static Label CreateSectionLabel(string text, int row)
        {
            // Every section heading shares this style. Its color is a dynamic resource, so it
            // follows later changes to "SecondaryTextColor".
            var label = new Label
            {
                FontAttributes = FontAttributes.Bold,
                FontSize = 18,
                Text = text
            };
            Grid.SetRow(label, row);
            label.SetDynamicResource(Label.TextColorProperty, "SecondaryTextColor");
            return label;
        }
	}
}
