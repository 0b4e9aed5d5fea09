/*
 * A reusable Xamarin.Forms content view whose layout comes from its XAML and whose state lives in
 * five bindable properties, so parent pages can bind to it. Two of them, the event name and the
 * status visibility, default to two-way binding so changes made inside the view flow back to the
 * bound source; the others flow one way by default.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenviVia.Views.HistorialClinico
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CuandoView : ContentView
	{
        public CuandoView ()
		{
			// Builds the child elements declared in XAML; with compiled XAML, markup errors are
			// caught at build time.
			InitializeComponent ();
		}

        //Nombre del evento
        public static BindableProperty NombreProperty = BindableProperty.Create(
          propertyName: "Nombre",
          returnType: typeof(string),
          declaringType: typeof(CuandoView),
          defaultValue: "",
          defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// The propertyName string must match this property's name for XAML bindings to resolve;
        /// defaults to an empty string, never null.
        /// </summary>
        public string Nombre
        {
            // Bindings call GetValue and SetValue directly, so logic added to these accessors is
            // skipped when a binding sets the value.
            get { return (string)GetValue(NombreProperty); }
            set { SetValue(NombreProperty, value); }
        }

        //Seleccionado
        public static BindableProperty SeleccionadoProperty = BindableProperty.Create(
          propertyName: "Seleccionado",
          returnType: typeof(bool),
          declaringType: typeof(CuandoView),
          defaultValue: default(bool));

        /// <summary>
        /// One-way by default, starting false.
        /// </summary>
        public bool Seleccionado
        {
            get { return (bool)GetValue(SeleccionadoProperty); }
            set { SetValue(SeleccionadoProperty, value); }
        }

        //Cuando
        public static BindableProperty CuandoProperty = BindableProperty.Create(
          propertyName: "Cuando",
          returnType: typeof(string),
          declaringType: typeof(CuandoView),
          defaultValue: "");

        public string Cuando
        {
            get { return (string)GetValue(CuandoProperty); }
            set { SetValue(CuandoProperty, value); }
        }

        /// <summary>
        /// Holds status text, empty by default, one-way.
        /// </summary>
        public static BindableProperty EstadoProperty = BindableProperty.Create(
          propertyName: "Estado",
          returnType: typeof(string),
          declaringType: typeof(CuandoView),
          defaultValue: "");

        public string Estado
        {
            get { return (string)GetValue(EstadoProperty); }
            set { SetValue(EstadoProperty, value); }
        }

        public static BindableProperty EstadoVisibleProperty = BindableProperty.Create(
         propertyName: "EstadoVisible",
         returnType: typeof(bool),
         declaringType: typeof(CuandoView),
         defaultValue: default(bool),
         defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// Two-way by default, starting false, so toggling it inside the view updates the bound
        /// source.
        /// </summary>
        public bool EstadoVisible
        {
            get { return (bool)GetValue(EstadoVisibleProperty); }
            set { SetValue(EstadoVisibleProperty, value); }
        }
    }

}
