/*
 * Reusable yes/no control that exposes a label text and a boolean answer as bindable properties,
 * so hosting pages can bind to both.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenviVia.Views.HistorialClinico
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SiNoView : ContentView
    {
        /// <summary>
        /// One-way by default, so the text only flows from the host's binding source into the
        /// control.
        /// </summary>
        public static BindableProperty NombreProperty =
            BindableProperty.Create(nameof(Nombre), typeof(string), typeof(SiNoView), string.Empty, BindingMode.OneWay);

        public string Nombre
        {
            get => (string)GetValue(NombreProperty);
            set => SetValue(NombreProperty, value);
        }

        /// <summary>
        /// Two-way by default, so a change to Valor flows back to the bound source without the host
        /// setting a binding mode.
        /// </summary>
        public static BindableProperty ValorProperty =
            BindableProperty.Create(nameof(Valor), typeof(bool), typeof(SiNoView), false, BindingMode.TwoWay);

        public bool Valor
        {
            get => (bool)GetValue(ValorProperty);
            set => SetValue(ValorProperty, value);
        }
        public SiNoView()
        {
            InitializeComponent();
        }

    }
}
