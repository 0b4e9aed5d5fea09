using Xamarin.Forms;

namespace FenviVia.Views
{
    public partial class TratamientoPage : ContentPage
    {
        private ViewCell CreateAreaCell()
        {
            var nombre = new Label();
            // Paths go through "Area", so each row's binding context must expose an Area property
            // rather than being the area itself.
            nombre.SetBinding(Label.TextProperty, "Area.Nombre");

            var descripcion = new Label { FontSize = 10 };
            descripcion.SetBinding(Label.TextProperty, "Area.Descripcion");

            var textos = new StackLayout { VerticalOptions = LayoutOptions.CenterAndExpand };
            textos.Children.Add(nombre);
            textos.Children.Add(descripcion);

            var seleccionado = new Switch();
            // Column 1 is the Auto-width column, so the switch takes only the width it needs and
            // the text stack in column 0 gets the remaining Star width.
            Grid.SetColumn(seleccionado, 1);
            seleccionado.SetBinding(Switch.IsToggledProperty, "Area.Seleccionado");

            var grid = new Grid { Margin = new Thickness(10, 0) };
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            // The text stack gets no column set, so it stays in column 0.
            grid.Children.Add(textos);
            grid.Children.Add(seleccionado);

            return new ViewCell { View = grid };
        }
    }
}
