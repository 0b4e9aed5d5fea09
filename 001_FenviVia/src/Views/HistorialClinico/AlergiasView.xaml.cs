/*
 * A Xamarin.Forms view that edits a list of AlergiaItem entries and mirrors the list into the
 * two-way bindable Json string. Seleccionado shows or hides the list and its add button, and each
 * change resets Items; switching it on starts the list with one blank item. Only the first Json
 * value the view receives is loaded into Items. After that, the view writes Json itself through
 * Serialize whenever an item is added, removed or edited. Serialize does nothing until that first
 * load has happened, and it also resizes the list to fit its items.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using FenviVia.Views.Common;
using GalaSoft.MvvmLight.Command;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace FenviVia.Views.HistorialClinico
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AlergiasView : ContentView
    {
        public static BindableProperty NombreProperty = BindableProperty.Create(nameof(Nombre), typeof(string), typeof(AlergiasView), "", BindingMode.OneWay);
        public static BindableProperty SeleccionadoProperty = BindableProperty.Create(nameof(Seleccionado), typeof(bool), typeof(AlergiasView), (object)false, BindingMode.TwoWay, null, HandleSeleccionadoPropertyChanged);
        /// <summary>
        /// Two-way, so each Serialize call pushes the current list back to the bound source as a
        /// JSON array.
        /// </summary>
        public static BindableProperty JsonProperty = BindableProperty.Create(nameof(Json), typeof(string), typeof(AlergiasView), "", BindingMode.TwoWay, null, HandleJsonPropertyChanged);

        public string Nombre
        {
            get => (string)GetValue(NombreProperty);
            set => SetValue(NombreProperty, value);
        }

        public bool Seleccionado
        {
            get => (bool)GetValue(SeleccionadoProperty);
            set => SetValue(SeleccionadoProperty, value);

        }

        public string Json
        {
            get => (string)GetValue(JsonProperty);
            set => SetValue(JsonProperty, value);

        }

        private ObservableCollection<AlergiaItem> items;
        public ObservableCollection<AlergiaItem> Items { get => items; set { items = value; OnPropertyChanged(nameof(Items)); } }

        /// <summary>
        /// Only the add button checks this cap. Items added from a Json load or a Seleccionado
        /// change are not limited by it.
        /// </summary>
        private int _maxElementos = 10;
        /// <summary>
        /// Stays true until the first Json change arrives. While it is true, Serialize returns
        /// early, so no list is written to Json before the bound value has been read.
        /// </summary>
        private bool _firstTime = true;

        public AlergiasView()
        {
            InitializeComponent();

            LvItems.IsVisible = false;
            BtnAgregarItem.IsVisible = false;
            Items = new ObservableCollection<AlergiaItem>();

        }

        private static void HandleSeleccionadoPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = (AlergiasView)bindable;

            control.LvItems.IsVisible = (bool)newValue;
            control.BtnAgregarItem.IsVisible = (bool)newValue;

            // Both branches replace the collection, so any existing entries are dropped whenever
            // Seleccionado changes.
            if (!(bool)newValue)
            {
                control.Items = new ObservableCollection<AlergiaItem>();
            }
            else
            {
                control.Items = new ObservableCollection<AlergiaItem>();
                control.AddNewItem();
            }

            // If Json has not been loaded yet, this call writes nothing.
            control.Serialize();
        }

        private static void HandleJsonPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = (AlergiasView)bindable;

            if (control._firstTime)
            {
                // This is cleared first so that the AddNewItem and Serialize calls below actually
                // write Json. Json changes raised by those writes then fall through, because the
                // flag is already false.
                control._firstTime = false;

                control.Items = new ObservableCollection<AlergiaItem>();

                if (newValue != null)
                {
                    // If the JSON gives back null or an empty list, one blank item is added
                    // instead, so the list never starts empty.
                    var data = JsonConvert.DeserializeObject<List<AlergiaItem>>(newValue.ToString());

                    if (data != null && data.Any())
                    {
                        foreach (var item in data)
                        {
                            // The subscription lets a loaded item ask for re-serialization, just
                            // as new items can.
                            item.PropertyChanged += control.Item_PropertyChanged;
                            control.Items.Add(item);
                        }
                    }
                    else
                        control.AddNewItem();
                }
                else
                    control.AddNewItem();

                control.Serialize();
            }
        }

        private void AgregarItem_Clicked(object sender, EventArgs e)
        {
            // For example, with 10 items the click is ignored.
            if (Items.Count() >= _maxElementos)
                return;

            AddNewItem();
        }

        void Item_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // An item asks to be re-serialized by raising PropertyChanged with the name
            // "Serialize". Notifications for any other property are ignored.
            if (e.PropertyName == nameof(Serialize))
            {
                Serialize();
            }
        }

        void Entry_TextChanged(System.Object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            Serialize();
        }

        private void AddNewItem()
        {
            var newItem = new AlergiaItem();
            newItem.PropertyChanged += Item_PropertyChanged;
            Items.Add(newItem);
            Serialize();
        }

        public void Serialize()
        {
            if (_firstTime) return;

            Json = JsonConvert.SerializeObject(Items.ToList());

            // The height is a fixed amount per item: 3 items give a list height of 294 × 3 = 882.
            var estimatedCellHeight = 294;
            var totalHeight = estimatedCellHeight * (Items?.Count() ?? 0);

            LvItems.HeightRequest = totalHeight;
        }

        public RelayCommand<AlergiaItem> DeleteCommand
        {
            // Each read of this property builds a new command. The command removes the given item
            // and then rewrites Json and the list height.
            get => new RelayCommand<AlergiaItem>(async (item) =>
            {
                Items.Remove(item);
                Serialize();
            });
        }

    }
}
