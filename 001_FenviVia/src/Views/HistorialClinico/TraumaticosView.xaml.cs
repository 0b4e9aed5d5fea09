/*
 * Edits a list of TraumaticosItem rows and mirrors it as a JSON string in the two-way bindable
 * Json property. The first change to Json loads the rows, or one blank row. After that the view
 * only writes Json and never reads it back. Turning Seleccionado on shows the list and add button
 * and resets to one blank row; turning it off hides them and empties the list. Every edit path
 * (item notifications, entry text, add, delete) ends in Serialize, which rewrites Json and resizes
 * the list, but only after _firstTime has been cleared.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Collections.ObjectModel;
using GalaSoft.MvvmLight.Command;

namespace FenviVia.Views.HistorialClinico
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TraumaticosView : ContentView
    {
        /// <summary>
        /// Only the add-button handler checks this cap; rows loaded from JSON or added through
        /// Seleccionado are not counted against it.
        /// </summary>
        int _maxElementos = 10;
        /// <summary>
        /// Stays true until Json first changes; while true, Serialize returns without writing, so
        /// the bound value is not overwritten before it is loaded.
        /// </summary>
        bool _firstTime = true;

        public static BindableProperty NombreProperty
        = BindableProperty.Create("Nombre", typeof(string),
        typeof(TraumaticosView), "",
        BindingMode.OneWay);

        public string Nombre
        {
            set { SetValue(NombreProperty, value); }
            get { return (string)GetValue(NombreProperty); }
        }

        public static BindableProperty SeleccionadoProperty
        = BindableProperty.Create("Seleccionado", typeof(bool),
        typeof(TraumaticosView), false,
        BindingMode.TwoWay,
        propertyChanged: HandleSeleccionadoPropertyChanged);

        public bool Seleccionado
        {
            set { SetValue(SeleccionadoProperty, value); }
            get { return (bool)GetValue(SeleccionadoProperty); }
        }

        public static BindableProperty JsonProperty
        = BindableProperty.Create("Json", typeof(string),
        typeof(TraumaticosView), "",
        BindingMode.TwoWay,
        propertyChanged: HandleJsonPropertyChanged);

        public string Json
        {
            set { SetValue(JsonProperty, value); }
            get { return (string)GetValue(JsonProperty); }
        }

        ObservableCollection<TraumaticosItem> items;
        public ObservableCollection<TraumaticosItem> Items
        {
            set
            {
                items = value;
                OnPropertyChanged("Items");
            }
            get
            {
                return items;
            }
        }

        public TraumaticosView()
        {
            InitializeComponent();

            LvItems.IsVisible = false;
            BtnAgregarItem.IsVisible = false;
            Items = new ObservableCollection<TraumaticosItem>();
        }

        private static void HandleSeleccionadoPropertyChanged(BindableObject bindable,
                                                      object oldValue,
                                                      object newValue)
        {
            var type = (TraumaticosView)bindable;
            type.LvItems.IsVisible = (bool)newValue;
            type.BtnAgregarItem.IsVisible = (bool)newValue;

            // Both branches replace the collection, so any earlier rows are dropped rather than
            // edited.
            if (!(bool)newValue)
            {
                type.Items = new ObservableCollection<TraumaticosItem>();
            }
            else
            {
                type.Items = new ObservableCollection<TraumaticosItem>();
                type.AddNewItem();
            }
            // Once loading is done, this writes "[]" when deselected or a one-row array when
            // selected.
            type.Serialize();
        }

        private static void HandleJsonPropertyChanged(BindableObject bindable,
                                              object oldValue,
                                              object newValue)
        {
            var type = (TraumaticosView)bindable;

            // Evita que la primera vez, los valores del JSON no actualizen los campos de las diferentes líneas de Items
            if (type._firstTime)
            {
                type._firstTime = false;
                type.Items = new ObservableCollection<TraumaticosItem>();

                // A null Json still leaves the view with one blank row to edit.
                if (newValue == null)
                {
                    type.AddNewItem();
                }
                else
                {
                    var itemsList = JsonConvert.DeserializeObject<List<TraumaticosItem>>(newValue.ToString());

                    // An empty array or a JSON null also yields one blank row, so the list is
                    // never empty after loading.
                    if (itemsList == null || !itemsList.Any())
                    {
                        type.AddNewItem();
                    }
                    else
                    {
                        foreach (var item in itemsList)
                        {
                            // Subscribing each loaded row lets its "Serialize" notifications reach
                            // this view, as AddNewItem does for new rows.
                            item.PropertyChanged += type.Item_PropertyChanged;
                            type.Items.Add(item);
                        }
                    }
                }

                // This writes Json again, which re-enters this handler, but _firstTime is already
                // false, so the guard skips reloading.
                type.Serialize();
            }
        }

        void AgregarItem_Clicked(object sender, EventArgs e)
        {
            // For example, with 10 rows already present a click adds nothing.
            if ((Items.Count() >= _maxElementos))
                return;

            AddNewItem();
        }

        void Item_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Rows trigger a rewrite only by raising a notification named "Serialize"; all other
            // property names are ignored.
            if (e.PropertyName == "Serialize")
            {
                Serialize();
            }
        }

        private void Entry_TextChanged(object sender, TextChangedEventArgs e)
        {
            Serialize();
        }

        void AddNewItem()
        {
            TraumaticosItem traumaticosItem = new TraumaticosItem();
            traumaticosItem.PropertyChanged += Item_PropertyChanged;

            Items.Add(traumaticosItem);

            Serialize();
        }

        public void Serialize()
        {
            if (_firstTime)
            {
                // Evita que la primera vez, el Serialize se ejecute y cambie las cosas
                return;
            }

            // The whole collection is serialized each time, so Json always reflects the current
            // row order and contents.
            Json = JsonConvert.SerializeObject(Items.ToList());

            // Each row is given 250 units of height, for example 3 rows give a list height of 750.
            int LvHeight = (int)(Items.Count() * 250);

            LvItems.HeightRequest = LvHeight;
        }

        public RelayCommand<TraumaticosItem> DeleteCommand
        {
            get
            {
                // A new command is built on every get; removing an item not in the collection
                // leaves the rows unchanged, but Json is still rewritten.
                return new RelayCommand<TraumaticosItem>(
                async (TraumaticosItem item) =>
                {
                    Items.Remove(item);
                    Serialize();
                }
                );
            }
        }
    }
}
