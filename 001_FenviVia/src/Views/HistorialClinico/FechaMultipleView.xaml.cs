/*
 * Keeps an editable list of FechaItem dates in sync with a JSON string held in the two-way Json
 * bindable property. The first time Json is set, its text is deserialized into Items, or a single
 * item dated now is added when the value is null or holds no entries. After that, every add,
 * delete, text change or item notification calls Serialize, which writes the list back to Json and
 * resizes the list view. Changing Seleccionado shows or hides the list and the add button and
 * replaces Items, so earlier entries are dropped.
 */
using FenviVia.Views.Shared;
using GalaSoft.MvvmLight.Command;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenviVia.Views.HistorialClinico
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FechaMultipleView : ContentView
    {
        #region Propiedades
        public String Nombre
        {
            get { return (String)GetValue(NombreProperty); }
            set { SetValue(NombreProperty, value); }
        }
        public static BindableProperty NombreProperty = BindableProperty.Create(nameof(Nombre), typeof(string), typeof(FechaMultipleView), "", BindingMode.OneWay, validateValue: null);
        private ObservableCollection<FechaItem> items;
        #endregion
        #region Propiedades

        public Boolean Seleccionado
        {
            get { return (Boolean)GetValue(SeleccionadoProperty); }
            set { SetValue(SeleccionadoProperty, value); }
        }
        /// <summary>
        /// Two-way, so a change from either the control or the binding source rebuilds Items
        /// through HandleSeleccionadoPropertyChanged.
        /// </summary>
        public static BindableProperty SeleccionadoProperty = BindableProperty.Create(nameof(Seleccionado), typeof(Boolean), typeof(FechaMultipleView), false, BindingMode.TwoWay, validateValue: null, propertyChanged: HandleSeleccionadoPropertyChanged);
        /// <summary>
        /// The limit is checked only by the add button, so more items than this can still come in
        /// from the first Json value.
        /// </summary>
        private int _maxElementos = 10;
        /// <summary>
        /// Stays true until the first Json change arrives; while it is true, Serialize returns
        /// early, so the bound Json is never overwritten before it has been read.
        /// </summary>
        private bool _firstTime = true;
        #endregion

        #region Propiedades
        public String Json
        {
            get { return (string)GetValue(JsonProperty); }
            set { SetValue(JsonProperty, value); }
        }
        public static BindableProperty JsonProperty = BindableProperty.Create(nameof(Json), typeof(String), typeof(FechaMultipleView), "", BindingMode.TwoWay, validateValue: null, propertyChanged: HandleJsonPropertyChanged);
        /// <summary>
        /// The setter raises a notification so that bindings pick up the new collection when it is
        /// replaced.
        /// </summary>
        public ObservableCollection<FechaItem> Items { get => items; set {items = value;  OnPropertyChanged(nameof(Items)); } }
        #endregion

        public FechaMultipleView()
        {
            this.InitializeComponent();
            LvItems.IsVisible = false;
            BtnAgregarItem.IsVisible = false;
            Items = new ObservableCollection<FechaItem>();
        }
        private static void HandleSeleccionadoPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            FechaMultipleView seccion = (FechaMultipleView)bindable;
            seccion.LvItems.IsVisible = (bool)newValue;
            seccion.BtnAgregarItem.IsVisible = (bool)newValue;
            // Both branches replace the collection; turning the view on also starts the list with
            // one item dated now.
            if (!(bool)newValue)
            {
                seccion.Items = new ObservableCollection<FechaItem>();
            }
            else
            {
                seccion.Items = new ObservableCollection<FechaItem>();
                seccion.AddNewItem();
            }
            seccion.Serialize();
        }
        private static void HandleJsonPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            FechaMultipleView multiple = (FechaMultipleView)bindable;
            // Only the first Json value is loaded. Later changes, including the ones Serialize
            // writes itself, are ignored here, which stops each write from reloading the list.
            if (multiple._firstTime)
            {
                multiple._firstTime = false;
                multiple.Items = new ObservableCollection<FechaItem>();
                if (newValue == null)
                {
                    multiple.AddNewItem();
                }
                else
                {
                    var items = JsonConvert.DeserializeObject<List<FechaItem>>(newValue.ToString());
                    if (items == null || !items.Any())
                    {
                        multiple.AddNewItem();
                    }
                    else
                    {
                        foreach (var item in items)
                        {
                            // Subscribing lets an item ask the view to serialize again after it
                            // changes.
                            item.PropertyChanged += multiple.Item_PropertyChanged;
                            multiple.Items.Add(item);
                        }
                    }
                }
                multiple.Serialize();
            }
        }

        void AgregarItem_Clicked(object sender, EventArgs e)
        {
            // With ten items already present, the click returns without adding one.
            if (Items.Count() >= _maxElementos)
            {
                return;
            }
            AddNewItem();
        }
        void Item_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Items request a save by raising PropertyChanged with the name "Serialize"; any other
            // property name is ignored.
            if (e.PropertyName == "Serialize")
            {
                this.Serialize();
            }
        }
        void Entry_TextChanged(object sender, TextChangedEventArgs e)
        {
            Serialize();
        }

        private void AddNewItem()
        {
            FechaItem NewItem = new FechaItem();
            NewItem.PropertyChanged += Item_PropertyChanged;
            NewItem.Fecha = DateTime.Now;
            Items.Add(NewItem);
            Serialize();
        }

        public void Serialize()
        {
            if (_firstTime)
            {
                return;
            }
            Json = JsonConvert.SerializeObject(this.Items.ToList());
            // Each row gets 70 units of height, so three items request a total height of 210.
            var itemHeight = 70;
            var totalHeight = itemHeight * Items.Count();
            LvItems.HeightRequest = totalHeight;
        }

        public RelayCommand<FechaItem> DeleteCommand
        {
            get
            {
                // A new command is built on every get. Removing an item that is not in Items
                // leaves the list unchanged but still serializes it again.
                return new RelayCommand<FechaItem>(async (FechaItem item) =>
                {
                    
                    this.Items.Remove(item);
                    Serialize();
                }, false);
            }
        }
    }
}
