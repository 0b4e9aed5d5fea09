/*
 * Code-behind for a reusable view that exposes a text label and a yes/no flag as bindable
 * properties. InitializeComponent loads the view's XAML, which can bind to both properties, and
 * Valor writes changes back to its bound source by default.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenviVia.Views.HistorialClinico
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SiNoPrincipalView : ContentView
    {
        #region Binding Context

        /// <summary>
        /// Defaults to an empty string rather than null when nothing is bound.
        /// </summary>
        public static BindableProperty NombreProperty = BindableProperty.Create(
            propertyName: "Nombre",
            returnType: typeof(String),
            declaringType: typeof(SiNoPrincipalView),
            defaultValue: "");

        public String Nombre
        {
            get => (String)GetValue(NombreProperty);
            set => SetValue(NombreProperty, value);
        }

        /// <summary>
        /// TwoWay by default, so a binding on Valor without an explicit mode also carries changes
        /// from the view back to the source; unset, it reads false.
        /// </summary>
        public static BindableProperty ValorProperty = BindableProperty.Create(
            propertyName: "Valor",
            returnType: typeof(bool),
            declaringType: typeof(SiNoPrincipalView),
            defaultValue: false,
            defaultBindingMode:BindingMode.TwoWay);

        public bool Valor
        {
            get => (bool)GetValue(ValorProperty);
            set => SetValue(ValorProperty, value);
        }

        #endregion
        public SiNoPrincipalView()
        {
            InitializeComponent();
        }
    }
}
