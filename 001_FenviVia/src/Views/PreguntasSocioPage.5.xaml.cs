using FenviVia.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Internals;

namespace FenviVia.Views
{
    [XamlFilePath("Views\\PreguntasSocioPage.xaml")]
    [global::Xamarin.Forms.Xaml.XamlCompilation(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class PreguntasSocioPage : global::Xamarin.Forms.ContentPage
    {
        /// <summary>
        /// Builds the group header, one per group. The factory lambda runs for each header, so no
        /// view instance is shared between groups.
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
                // "Grupo" is resolved against the group object that the list sets as the cell's
                // binding context.
                label.SetBinding(Label.TextProperty, "Grupo");
                // A dynamic resource makes the colour follow later changes to
                // "SecondaryTextColor", for example a theme switch.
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

                // Group header templates must produce a Cell, so the layout is wrapped in a
                // ViewCell. The footer below returns a plain view.
                return new ViewCell { View = grid };
            });
        }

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
                // The negating converter shows the save button only while IsConsulta is false, so
                // view-only mode hides it.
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
        /// Looks on the page first, then at the application level, so a page-level key overrides an
        /// app-wide one. Returns null when neither has the key.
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
