/*
 * A reusable view exposing a name, a selected flag and a date as bindable properties for a parent
 * page to bind.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenviVia.Views.HistorialClinico
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FechaView : ContentView
    {
        public static BindableProperty NombreProperty = BindableProperty.Create(nameof(Nombre), typeof(string), typeof(FechaView), "");

        public string Nombre
        {
            get => (string)GetValue(NombreProperty);
            set => SetValue(NombreProperty, value);
        }

        /// <summary>
        /// Two-way by default, so changes made inside the view flow back to the bound source.
        /// </summary>
        public static BindableProperty SeleccionadoProperty = BindableProperty.Create(nameof(Seleccionado), typeof(bool), typeof(FechaView), false,BindingMode.TwoWay);
        public bool Seleccionado
        {
            get => (bool)GetValue(SeleccionadoProperty);
            set => SetValue(SeleccionadoProperty, value);
        }

        /// <summary>
        /// DateTime.Now is read once when this static field is initialized, so all instances share
        /// that default moment.
        /// </summary>
        public static BindableProperty FechaProperty = BindableProperty.Create(nameof(Fecha), typeof(DateTime), typeof(FechaView), DateTime.Now,BindingMode.TwoWay);
        public DateTime Fecha
        {
            get => (DateTime)GetValue(FechaProperty);
            set => SetValue(FechaProperty, value);
        }
        public FechaView()
        {
            InitializeComponent();
        }
    }
}
