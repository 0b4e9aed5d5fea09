/*
 * Keeps an editable list of FechaCualItem entries and mirrors it into the two-way bindable Json
 * string. Turning Seleccionado on shows the list and add button and starts the list with one item
 * dated now. Turning it off hides them and empties the list. The first Json value is loaded into
 * the list. After that, adding, deleting, editing an entry or an item raising "Serialize" rewrites
 * Json and resizes the list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FenviVia.Views.Shared;
using FenviVia.Resources;
using GalaSoft.MvvmLight.Command;
using Newtonsoft.Json;

namespace FenviVia.Views.HistorialClinico
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FechaMultipleCualView : ContentView
    {
        public static readonly BindableProperty NombreProperty = BindableProperty.Create(nameof(Nombre), typeof(string), typeof(FechaMultipleCualView), "", BindingMode.OneWay);
        public string Nombre
        {
            get { return (string)GetValue(NombreProperty); }
            set { SetValue(NombreProperty, value); }
        }

        /// <summary>
        /// Every change of this value replaces Items, so entries already in the list are dropped on
        /// each toggle.
        /// </summary>
        public static readonly BindableProperty SeleccionadoProperty =
         BindableProperty.Create(nameof(Seleccionado), typeof(bool), typeof(FechaMultipleCualView), false, BindingMode.TwoWay, propertyChanged: HandleSeleccionadoPropertyChanged);
        public bool Seleccionado
        {
            get { return (bool)GetValue(SeleccionadoProperty); }
            set { SetValue(SeleccionadoProperty, value); }
        }

        public static readonly BindableProperty JsonProperty =
            BindableProperty.Create(nameof(Json), typeof(string), typeof(FechaMultipleCualView), "", BindingMode.TwoWay, propertyChanged: HandleJsonPropertyChanged);
        public string Json
        {
            get { return (string)GetValue(JsonProperty); }
            set { SetValue(JsonProperty, value); }
        }

        private ObservableCollection<FechaCualItem> items;
        public ObservableCollection<FechaCualItem> Items 
        {
            get => items;
            set { items = value; OnPropertyChanged(nameof(Items)); }
        }

        /// <summary>
        /// Checked only in AgregarItem_Clicked; the other callers of AddNewItem add without this
        /// limit.
        /// </summary>
        private int _maxElementos = 10;

        public FechaMultipleCualView()
        {
            InitializeComponent();
            LvItems.IsVisible = false;
            BtnAgregarItem.IsVisible = false;
            Items = new ObservableCollection<FechaCualItem>();
        }

        private static void HandleSeleccionadoPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var view = (FechaMultipleCualView)bindable;
            view.LvItems.IsVisible = (bool)newValue;
            view.BtnAgregarItem.IsVisible = (bool)newValue;

            // Both branches start from an empty collection; only the true branch seeds one new
            // item.
            if (!(bool)newValue)
            {
                view.Items = new ObservableCollection<FechaCualItem>();
            }
            else
            {
                view.Items = new ObservableCollection<FechaCualItem>();
                view.AddNewItem();
            }
            view.Serialize();
        }

        /// <summary>
        /// True until the first Json change, and Serialize returns early while it is set. After the
        /// first change, later Json changes are ignored, including the ones Serialize makes itself,
        /// so writing Json never reloads the list.
        /// </summary>
        private bool _firstTime = true;
        private static void HandleJsonPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var view = (FechaMultipleCualView)bindable;
            if (view._firstTime)
            {
                view._firstTime = false;
                view.Items = new ObservableCollection<FechaCualItem>();
                // _firstTime is already false here, so AddNewItem's own Serialize already writes
                // Json before the extra call below.
                if (newValue == null)
                {
                    view.AddNewItem();
                    view.Serialize();
                    return;
                }
                // A null or empty result adds one starter item instead, so the list is never left
                // empty after loading.
                var items = JsonConvert.DeserializeObject<List<FechaCualItem>>(newValue.ToString());
                if (items == null || !items.Any())
                {
                    view.AddNewItem();
                }
                else
                {
                    foreach (var i in items)
                    {
                        // Loaded items get the same handler as new ones, so their "Serialize"
                        // notifications rewrite Json too.
                        i.PropertyChanged += view.Item_PropertyChanged;
                        view.Items.Add(i);
                    }
                }
                view.Serialize();
            }
        }

        void AgregarItem_Clicked(object sender, EventArgs e)
        {
            if (Items.Count() >= _maxElementos) return;
            AddNewItem();
        }

        private void Item_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Other property names are ignored, so only changes an item marks with "Serialize"
            // reach Json.
            if (e.PropertyName == "Serialize")
            {
                Serialize();
            }
        }

        void Entry_TextChanged(object sender, TextChangedEventArgs e)
        {
            Serialize();
        }

        private void AddNewItem()
        {
            var nuevoItem = new FechaCualItem();
            nuevoItem.PropertyChanged += Item_PropertyChanged;
            nuevoItem.Fecha = DateTime.Now;
            Items.Add(nuevoItem);
            Serialize();
        }

        public void Serialize()
        {
            if (_firstTime) return;
            // Json is bound TwoWay, so this pushes the whole list to the bound source.
            Json = JsonConvert.SerializeObject(Items.ToList());

            // Each row gets a fixed 120 units, so three items request a height of 360.
            var height = 120;
            var total = height * Items.Count();
            LvItems.HeightRequest = total;
        }

        public RelayCommand<FechaCualItem> DeleteCommand
        {
            get
            {
                // Builds a new command each time the property is read. Removing an item that is
                // not in the list still re-serializes.
                return new RelayCommand<FechaCualItem>(async (item) =>
                {
                    Items.Remove(item);
                    Serialize();
                });
            }
        }
    }
}
