/*
 * Lets the user keep a list of surgical entries, each a QuirurgicosItem, and mirrors that list
 * into the bindable Json string. The first change to Json fills Items from that string, or with
 * one blank item, and ends the first-time phase. Serialize does nothing until then, and afterwards
 * every edit, add, delete or toggle of Seleccionado rewrites Json and resizes the list.
 * Seleccionado shows or hides the list and its add button, and each toggle drops the existing
 * entries.
 */
using FenviVia.Resources;
using FenviVia.Views.Shared;
using GalaSoft.MvvmLight.Command;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.ComponentModel;
using System.Collections.ObjectModel;

namespace FenviVia.Views.HistorialClinico
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class QuirurgicosView : ContentView
	{

        /// <summary>
        /// Upper limit on entries, enforced only by the add button handler.
        /// </summary>
        private int _maxElementos = 10;
        /// <summary>
        /// Stays true until Json first changes; while true, Serialize leaves Json untouched so the
        /// bound value is not overwritten before it has been read.
        /// </summary>
        private bool _firstTime = true;

        #region Properties

        public string Nombre
        {
            get { return (string)GetValue(NombreProperty); }
            set { SetValue(NombreProperty, value); }
        }

        public bool Seleccionado
        {
            get { return (bool)GetValue(SeleccionadoProperty); }
            set { SetValue(SeleccionadoProperty, value); }
        }

        public string Json
        {
            get { return (string)GetValue(JsonProperty); }
            set { SetValue(JsonProperty, value); }
        }

        private ObservableCollection<QuirurgicosItem> items;

        public ObservableCollection<QuirurgicosItem> Items
        {
            get => items;
            set
            {
                items = value; 
                OnPropertyChanged(nameof(Items));
            }
        }
        #endregion
        #region Properties Binding
        public static BindableProperty NombreProperty = BindableProperty.Create("Nombre", typeof(string), typeof(QuirurgicosView), "", validateValue: default(BindableProperty.ValidateValueDelegate), propertyChanged: default(BindableProperty.BindingPropertyChangedDelegate), propertyChanging: default(BindableProperty.BindingPropertyChangingDelegate), coerceValue: default(BindableProperty.CoerceValueDelegate), defaultValueCreator: default(BindableProperty.CreateDefaultValueDelegate), defaultBindingMode: BindingMode.OneWay);

        /// <summary>
        /// Two-way, so toggling the view writes the selection back to its binding source.
        /// </summary>
        public static BindableProperty SeleccionadoProperty = BindableProperty.Create("Seleccionado", typeof(bool), typeof(QuirurgicosView), default(bool), BindingMode.TwoWay, validateValue: default(BindableProperty.ValidateValueDelegate), HandleSeleccionadoPropertyChanged);

        /// <summary>
        /// Two-way, so the JSON produced by Serialize flows back to whatever Json is bound to.
        /// </summary>
        public static BindableProperty JsonProperty = BindableProperty.Create("Json", typeof(string), typeof(QuirurgicosView), "", BindingMode.TwoWay, validateValue: default(BindableProperty.ValidateValueDelegate), HandleJsonPropertyChanged);
        #endregion
        #region Binding CallBacks

        private static void HandleSeleccionadoPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var uc = ((QuirurgicosView)bindable);
            
            uc.LvItems.IsVisible = (bool)newValue;
            uc.BtnAgregarItem.IsVisible = (bool)newValue;

            // Both branches throw away the current entries; turning the view on always restarts
            // with a single blank entry.
            if (!(bool)newValue)
            {
                uc.Items = new ObservableCollection<QuirurgicosItem>();
            }
            else
            {
                uc.Items = new ObservableCollection<QuirurgicosItem>();
                uc.AddNewItem();
            }
            uc.Serialize();
        }

        private static void HandleJsonPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var uc = ((QuirurgicosView)bindable);
            // Serialize assigns Json itself, which re-enters this handler, so only the first
            // change rebuilds Items; later changes are ignored here.
            if (uc._firstTime)
            {
                uc._firstTime = false;
                uc.Items = new ObservableCollection<QuirurgicosItem>();
                // A null or empty incoming list still yields one blank entry to edit.
                if (newValue == null)
                {
                    uc.AddNewItem();
                }
                else
                {
                    List<QuirurgicosItem> itemsJson = JsonConvert.DeserializeObject<List<QuirurgicosItem>>(newValue.ToString());
                    if (itemsJson == null || !itemsJson.Any())
                        uc.AddNewItem();
                    else
                    {
                        foreach (QuirurgicosItem item in itemsJson)
                        {
                            // Deserialized items need the same hook as new ones, or their edits
                            // would never reach Json.
                            item.PropertyChanged += new PropertyChangedEventHandler(uc.Item_PropertyChanged);
                            uc.Items.Add(item);
                        }
                    }
                }
                uc.Serialize();
            }
        }
        #endregion

        public QuirurgicosView ()
		{
			InitializeComponent ();
            // Hidden until Seleccionado becomes true.
            LvItems.IsVisible = false;
            BtnAgregarItem.IsVisible = false;
            Items = new ObservableCollection<QuirurgicosItem>();
        }

        #region Events

        private void AgregarItem_Clicked(object sender, EventArgs e)
        {
            // With 10 entries already present the click is ignored.
            if (Items.Count() >= _maxElementos)
                return;
            AddNewItem();
        }

        private void Item_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Items signal that they need saving by raising PropertyChanged with the name
            // "Serialize"; other property names are ignored.
            if (e.PropertyName == "Serialize")
            {
                Serialize();
            }
        }

        private void Entry_TextChanged(object sender, TextChangedEventArgs e)
        {
            Serialize();
        }

        #endregion

        /// <summary>
        /// Hooks the entry before adding it, then saves, which also grows the list height.
        /// </summary>
        private void AddNewItem()
        {
            QuirurgicosItem quirurgicosItem = new QuirurgicosItem();
            quirurgicosItem.PropertyChanged += new PropertyChangedEventHandler(Item_PropertyChanged);
            Items.Add(quirurgicosItem);
            Serialize();
        }


        public void Serialize()
        {
            if (this._firstTime)
                return;
            // Writing Json here also pushes the text to the two-way binding.
            Json = JsonConvert.SerializeObject(Items.ToList());
            int scaleFactor = 320;
            // Each entry gets a fixed 320 units of height, so 3 entries give a HeightRequest of
            // 960.
            int height = scaleFactor * Items.Count();
            LvItems.HeightRequest = (double)height;
        }

        /// <summary>
        /// Every read builds a new command; it removes the given entry and saves, letting the count
        /// drop to zero.
        /// </summary>
        public RelayCommand<QuirurgicosItem> DeleteCommand
        {
            get
            {
                return new RelayCommand<QuirurgicosItem>(
                    async (QuirurgicosItem item) =>
                    {
                        Items.Remove(item);
                        Serialize();
                    });
            }
        }
    }
}
