using Xamarin.Forms;

namespace FenviVia.Views
{
    public partial class PreguntasSocioPage : ContentPage
    {
        /// <summary>
        /// Builds one question row; bindings resolve against each item's BindingContext, so items
        /// need Nombre, Respuestas and IsEnabled properties.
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
            // Page resources are checked before application resources, so a page-level
            // BorderTextColor overrides the app one; if neither defines it, the label keeps its
            // default color.
            if (Resources.TryGetValue("BorderTextColor", out borderTextColor)
                || Application.Current.Resources.TryGetValue("BorderTextColor", out borderTextColor))
            {
                // The cast throws if the resource holds anything other than a Color.
                label.TextColor = (Color)borderTextColor;
            }
            stackLayout.Children.Add(label);

            var entry = new Entry();
            entry.Margin = new Thickness(10, 0, 10, 0);
            entry.Placeholder = "";
            // Binding IsEnabled lets each item lock its own answer against editing.
            entry.SetBinding(VisualElement.IsEnabledProperty, "IsEnabled");
            entry.SetBinding(Entry.TextProperty, "Respuestas");
            entry.Keyboard = Keyboard.Text;
            stackLayout.Children.Add(entry);

            grid.Children.Add(stackLayout);
            viewCell.View = grid;
            return viewCell;
        }
    }
}
