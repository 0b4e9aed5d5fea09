/*
 * Edits a variable-length list of CuandoItem entries and keeps the Json bindable property in step
 * with it as a serialized string. The first assignment to Json loads the list, or starts it with
 * one item stamped DateTime.Now. Later changes go through Serialize, which rewrites Json and
 * resizes LvItems: adding, deleting, editing entry text, an item raising a "Serialize" property
 * change, or toggling Seleccionado. Serialize does nothing until Json has been assigned once, so
 * that load must come before any change is written out.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.ComponentModel;
using System.Collections.ObjectModel;
using Newtonsoft.Json;
using GalaSoft.MvvmLight.Command;

namespace FenviVia.Views.HistorialClinico
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CuandoMultipleView : ContentView
    {
        public static BindableProperty NombreProperty =
            BindableProperty.Create(nameof(Nombre), typeof(string), typeof(CuandoMultipleView), "", BindingMode.TwoWay);

        public string Nombre
        {
            get => (string)GetValue(NombreProperty);
            set => SetValue(NombreProperty, value);
        }

        /// <summary>
        /// Changing this value shows or hides the list and add button, and always replaces the
        /// current items.
        /// </summary>
        public static BindableProperty SeleccionadoProperty =
            BindableProperty.Create(nameof(Seleccionado), typeof(bool), typeof(CuandoMultipleView), false, BindingMode.OneWayToSource, propertyChanged: HandleSeleccionadoPropertyChanged);

        public bool Seleccionado
        {
            get => (bool)GetValue(SeleccionadoProperty);
            set => SetValue(SeleccionadoProperty, value);
        }

        public static BindableProperty JsonProperty =
            BindableProperty.Create(nameof(Json), typeof(string), typeof(CuandoMultipleView), "", BindingMode.OneWayToSource, propertyChanged: HandleJsonPropertyChanged);
        public string Json
        {
            get => (string)GetValue(JsonProperty);
            set => SetValue(JsonProperty, value);
        }
        public static BindableProperty DondeVisibleProperty =
            BindableProperty.Create(nameof(DondeVisible), typeof(bool), typeof(CuandoMultipleView), false, BindingMode.TwoWay);

        public bool DondeVisible
        {
            get => (bool)GetValue(DondeVisibleProperty);
            set => SetValue(DondeVisibleProperty, value);
        }

        public static BindableProperty CualVisibleProperty =
            BindableProperty.Create(nameof(CualVisible), typeof(bool), typeof(CuandoMultipleView), false, BindingMode.TwoWay);

        public bool CualVisible
        {
            get => (bool)GetValue(CualVisibleProperty);
            set => SetValue(CualVisibleProperty, value);
        }

        private ObservableCollection<CuandoItem> items;
        /// <summary>
        /// The setter raises a change so bindings pick up a replaced collection; several methods
        /// assign a new collection rather than clearing the old one.
        /// </summary>
        public ObservableCollection<CuandoItem> Items
        {
            get => items;
            set
            {
                items = value;
                OnPropertyChanged(nameof(Items));
            }
        }

        /// <summary>
        /// Limit checked only by the add button handler.
        /// </summary>
        int _maxElementos = 10;

        public CuandoMultipleView()
        {
            InitializeComponent();
            // The list and add button stay hidden until Seleccionado becomes true.
            LvItems.IsVisible = false;
            BtnAgregarItem.IsVisible = false;
            Items = new ObservableCollection<CuandoItem>();
        }

        private static void HandleSeleccionadoPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = bindable as CuandoMultipleView;
            control.LvItems.IsVisible = (bool)newValue;
            control.BtnAgregarItem.IsVisible = (bool)newValue;
            // Both branches discard the existing items; turning selection on starts again with a
            // single fresh entry.
            if ((bool)newValue == false)
            {
                control.Items = new ObservableCollection<CuandoItem>();
            }
            else
            {
                control.Items = new ObservableCollection<CuandoItem>();
                control.AddNewItem();
            }
            // Has no effect if Json has never been assigned, because _firstTime is still true.
            control.Serialize();
        }

        /// <summary>
        /// True until the first Json change; it gates both the one-time load and Serialize.
        /// </summary>
        bool _firstTime = true;

        private static void HandleJsonPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = bindable as CuandoMultipleView;
            // Serialize assigns Json, which calls this handler again; the flag turns those later
            // calls into no-ops, so the list is never reloaded from its own output.
            if (control._firstTime)
            {
                // Cleared before the Serialize call at the end, so that call actually writes Json.
                control._firstTime = false;
                control.Items = new ObservableCollection<CuandoItem>();
                if (newValue != null)
                {
                    var valor = JsonConvert.DeserializeObject<List<CuandoItem>>(newValue.ToString());
                    // A JSON null literal deserializes to null and an empty array to an empty
                    // list; either case starts the list with one new item.
                    if (valor == null || valor.Any() == false)
                    {
                        control.AddNewItem();
                    }
                    else
                    {
                        foreach (var item in valor)
                        {
                            // Loaded items get the same handler as new ones, so their "Serialize"
                            // notifications update Json too.
                            item.PropertyChanged += control.Item_PropertyChanged;
                            control.Items.Add(item);

                        }
                    }
                }
                else
                {
                    control.AddNewItem();
                }
                control.Serialize();
            }
        }

        void AgregarItem_Clicked(System.Object sender, System.EventArgs e)
        {

            // With 9 items a click adds the tenth; at 10 or more the click is ignored.
            if (Items.Count() >= _maxElementos)
            {
                return;
            }
            else
            {
                AddNewItem();
            }
        }

        private void Item_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only this property name triggers re-serialization; other item changes are ignored.
            if (e.PropertyName == "Serialize")
            {
                Serialize();
            }
        }

        void Entry_TextChanged(System.Object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            Serialize();
        }

        void AddNewItem()
        {
            CuandoItem newItem = new CuandoItem();
            newItem.Cuando = DateTime.Now;
            // Subscribed before adding, so the item's later "Serialize" notifications rewrite
            // Json.
            newItem.PropertyChanged += Item_PropertyChanged;
            Items.Add(newItem);
            Serialize();
        }

        public void Serialize()
        {
            if (_firstTime)
            {
                return;
            }
            Json = JsonConvert.SerializeObject(Items.ToList());
            // Each row is given 220 units of height, e.g. 3 items give a HeightRequest of 660 and
            // an empty list gives 0.
            var unitSize = 220;
            var totSize = unitSize * Items.Count();
            LvItems.HeightRequest = totSize;
        }


        /// <summary>
        /// Each read of this property builds a new command; removing the item and serializing
        /// updates both Json and the list height.
        /// </summary>
        public RelayCommand<CuandoItem> DeleteCommand => new RelayCommand<CuandoItem>(async (item) =>
        {
            Items.Remove(item);
            Serialize();
        });
    }
}
