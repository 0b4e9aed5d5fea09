/*
 * Builds a bold caption over an Entry. The caption reads Nombre, and the entry's keyboard follows
 * Keyboard. The entry's text is bound both ways to Valor, so typing updates Valor and whatever is
 * bound to it, and setting Valor updates the entry.
 */
using Xamarin.Forms;

namespace FenviVia.Views.HistorialClinico
{
    /// <summary>
    /// A caption and a free-text entry whose text is written back to Valor.
    /// </summary>
    public class TextoLibreView : ContentView
    {
        public static readonly BindableProperty NombreProperty =
            BindableProperty.Create(nameof(Nombre), typeof(string), typeof(TextoLibreView), string.Empty);

        /// <summary>
        /// TwoWay is this property's default mode, so a page that binds Valor without naming a mode
        /// still gets the typed text back.
        /// </summary>
        public static readonly BindableProperty ValorProperty =
            BindableProperty.Create(nameof(Valor), typeof(string), typeof(TextoLibreView), null, BindingMode.TwoWay);

        public static readonly BindableProperty KeyboardProperty =
            BindableProperty.Create(nameof(Keyboard), typeof(Keyboard), typeof(TextoLibreView), Keyboard.Default);

        public string Nombre { get => (string)GetValue(NombreProperty); set => SetValue(NombreProperty, value); }
        public string Valor { get => (string)GetValue(ValorProperty); set => SetValue(ValorProperty, value); }
        public Keyboard Keyboard { get => (Keyboard)GetValue(KeyboardProperty); set => SetValue(KeyboardProperty, value); }

        public TextoLibreView()
        {
            var label = new Label { FontAttributes = FontAttributes.Bold };
            // A dynamic resource, so the caption colour changes if AccentColor is replaced at run
            // time.
            label.SetDynamicResource(Label.TextColorProperty, "AccentColor");
            label.SetBinding(Label.TextProperty, new Binding(nameof(Nombre), source: this));
            var entry = new Entry();
            entry.SetBinding(Entry.TextProperty, new Binding(nameof(Valor), BindingMode.TwoWay, source: this));
            entry.SetBinding(InputView.KeyboardProperty, new Binding(nameof(Keyboard), source: this));
            Content = new StackLayout { Margin = 10, Children = { label, entry } };
        }
    }
}
