/*
 * A reusable date field that exposes a label text and a nullable date as bindable properties, plus
 * a selected flag. The first change to the date sets the flag from whether a date arrived. After
 * that, clearing the flag clears the date.
 */
using FenviVia.Resources;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenviVia.Views.HistorialClinico
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FechaSimpleView : ContentView
    {
        public static BindableProperty NombreProperty = BindableProperty.Create("Nombre", typeof(string), typeof(FechaSimpleView), "", BindingMode.OneWay, null, null);
        /// <summary>
        /// Two-way, so a date set here flows back to the bound source. The handler runs only when
        /// the value actually changes.
        /// </summary>
        public static BindableProperty FechaProperty = BindableProperty.Create("Fecha", typeof(DateTime?), typeof(FechaSimpleView), null, BindingMode.TwoWay, null, HandleFechaPropertyChanged);

        public string Nombre
        {
            get { return (string)GetValue(NombreProperty); }
            set { SetValue(NombreProperty, value); }
        }

        public DateTime? Fecha
        {
            get { return (DateTime?)GetValue(FechaProperty); }
            set { SetValue(FechaProperty, value); }
        }

        bool seleccionado;
        public bool Seleccionado { get => seleccionado; set
            {
                seleccionado = value;
                OnPropertyChanged("Seleccionado");
                // Deselecting wipes the date, so unticking the field sends null back through the
                // two-way binding.
                if(!value)
                    Fecha = null;

            }
        }

        /// <summary>
        /// Lets only the first date change drive Seleccionado. Later changes, including the null
        /// written by deselecting, leave the flag alone.
        /// </summary>
        bool _firstTime = true;
        public FechaSimpleView()
        {
            InitializeComponent();
        }

        static void HandleFechaPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var view = (FechaSimpleView)bindable;
            if (view._firstTime)
            {
                view._firstTime = false;
                // A date that arrives first through binding, such as a saved value, marks the
                // field selected. A null marks it deselected.
                if (((DateTime?)newValue) == null)
                    view.Seleccionado = false;
                else
                    view.Seleccionado = true;
            }

        }


    }
}
