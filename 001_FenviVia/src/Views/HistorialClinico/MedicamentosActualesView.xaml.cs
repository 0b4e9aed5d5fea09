/*
 * Shows an editable list of current medications behind a toggle and mirrors it as a JSON string in
 * the two-way Json property. Only the first Json value that arrives seeds the list. After that the
 * view writes Json but ignores later incoming values. Toggling Seleccionado shows or hides the
 * list and resets it, starting from one blank entry when it is switched on. Every add, delete,
 * text edit or item notification runs Serialize, which rewrites Json and resizes the list to fit
 * its rows.
 */
namespace FenviVia.Views.HistorialClinico
{
    using System.Collections.ObjectModel;
    using DeviceInfoPlugin = Plugin.DeviceInfo.CrossDeviceInfo;
    using GalaSoft.MvvmLight.Command;
    using Newtonsoft.Json;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    using System.ComponentModel;
    using Shared;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MedicamentosActualesView : ContentView
    {

        #region Propiedades bindable

        /// <summary>
        /// Propiedad Nombre bindable - Nombre del campo
        /// </summary>
        public static BindableProperty NombreProperty = BindableProperty.Create(nameof(Nombre), typeof(string), typeof(MedicamentosActualesView), string.Empty, BindingMode.OneWay);
        public string Nombre
        {
            get => (string)GetValue(NombreProperty);
            set => SetValue(NombreProperty, value);
        }

        /// <summary>
        /// Propiedad Seleccionado bindable: Indica si el toggle está activado
        /// </summary>
        public static BindableProperty SeleccionadoProperty = BindableProperty.Create(nameof(Seleccionado), typeof(bool), typeof(MedicamentosActualesView), false, BindingMode.TwoWay, propertyChanged: HandleSeleccionadoPropertyChanged);

        public bool Seleccionado
        {
            get => (bool)GetValue(SeleccionadoProperty);
            set => SetValue(SeleccionadoProperty, value);
        }

        /// <summary>
        /// Propiedad Json bindable: Items en formato json
        /// </summary>

        public static BindableProperty JsonProperty = BindableProperty.Create(nameof(Json), typeof(string), typeof(MedicamentosActualesView), string.Empty, BindingMode.TwoWay, propertyChanged: HandleJsonPropertyChanged);

        public string Json
        {
            get => (string)GetValue(JsonProperty);
            set => SetValue(JsonProperty, value);
        }
        #endregion

        #region Properties
        private ObservableCollection<MedicamentoItem> items;
        public ObservableCollection<MedicamentoItem> Items
        {
            get => items;
            set
            {
                items = value;
                OnPropertyChanged(nameof(Items));
            }
        }
        #endregion

        /// <summary>
        /// Only the add button enforces this cap, so items loaded from JSON can exceed it.
        /// </summary>
        private int _maxElementos = 10;
        /// <summary>
        /// Stays true until the first Json change arrives. While it is true Serialize does nothing,
        /// so toggling before then does not write Json.
        /// </summary>
        private bool _firstTime = true;

        public MedicamentosActualesView()
        {
            InitializeComponent();

            LvItems.IsVisible = false;
            BtnAgregarItem.IsVisible = false;
            Items = new ObservableCollection<MedicamentoItem>();
        }

        private static void HandleSeleccionadoPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var view = (MedicamentosActualesView)bindable;
            view.LvItems.IsVisible = (bool)newValue;
            view.BtnAgregarItem.IsVisible = (bool)newValue;

            // Either way the previous items are discarded: switching off serializes an empty list,
            // and switching on starts from a single blank item.
            if ((bool)newValue == false)
            {
                view.Items = new ObservableCollection<MedicamentoItem>();
            }
            else
            {
                view.Items = new ObservableCollection<MedicamentoItem>();
                view.AddNewItem();
            }

            view.Serialize();
        }

        private static void HandleJsonPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var view = (MedicamentosActualesView)bindable;
            // Only the first incoming Json is read. Serialize assigns Json, which re-enters this
            // handler, and this guard keeps that from rebuilding the list.
            if (view._firstTime)
            {
                // Cleared before any AddNewItem or Serialize call below, since both would
                // otherwise skip writing Json.
                view._firstTime = false;
                view.Items = new ObservableCollection<MedicamentoItem>();
                if (newValue == null)
                {
                    view.AddNewItem();
                }
                else
                {
                    var deserialized = JsonConvert.DeserializeObject<List<MedicamentoItem>>(newValue.ToString());
                    // A null result or an empty array still leaves one blank entry to fill in.
                    if (deserialized == null || deserialized.Any() == false)
                    {
                        view.AddNewItem();
                    }
                    else
                    {
                        foreach (var item in deserialized)
                        {
                            // Loaded items get the same handler as newly added ones, so their
                            // edits also trigger Serialize.
                            item.PropertyChanged += new PropertyChangedEventHandler(view.Item_PropertyChanged);
                            view.Items.Add(item);
                        }
                    }
                }

                view.Serialize();
            }
        }

        private void AgregarItem_Clicked(object sender, EventArgs e)
        {
            // With 10 items present, a click is ignored.
            if (Items.Count() >= _maxElementos)
            {
                return;
            }

            AddNewItem();
        }

        private void Item_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a notification whose property name is the string Serialize triggers a rewrite;
            // any other property change is ignored.
            if (e.PropertyName == nameof(Serialize))
            {
                Serialize();
            }
        }

        private void Entry_TextChanged(object sender, TextChangedEventArgs e)
        {
            Serialize();
        }

        private void AddNewItem()
        {
            var item = new MedicamentoItem();
            item.PropertyChanged += new PropertyChangedEventHandler(Item_PropertyChanged);
            Items.Add(item);

            Serialize();
        }

        public void Serialize()
        {
            if (_firstTime)
            {
                return;
            }

            // Assigning Json pushes the text out through the two-way binding and re-enters
            // HandleJsonPropertyChanged, which does nothing once loading is done.
            Json = JsonConvert.SerializeObject(Items.ToList());

            // Each row is given 380 units, so three items request a height of 1140.
            var rowWidth = 380.0;
            var height = rowWidth * Items.Count();
            LvItems.HeightRequest = height;
        }

        #region Commands

        public RelayCommand<MedicamentoItem> DeleteCommand
        {
            // A new command is built on every get. Deleting rewrites Json, and the list can end up
            // empty because no blank item is added back.
            get => new RelayCommand<MedicamentoItem>(async (item) =>
            {
                Items.Remove(item);
                Serialize();
            });
        }


        #endregion

    }
}
