/*
 * Lets the user edit a list of relative entries and keeps that list mirrored as a JSON string in
 * the two-way Json bindable property. The first change of Json loads the items from JSON, or seeds
 * one blank item, and after that adds, deletes, entry text changes, item notifications and
 * Seleccionado toggles all call Serialize. Serialize writes Json back and resizes the list.
 * Turning Seleccionado on or off discards the current entries, and turning it on starts over with
 * one blank item. The shared _firstTime flag decides when Serialize may write and stops Json
 * changes made by Serialize from being read back.
 */
using GalaSoft.MvvmLight.Command;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenviVia.Views.HistorialClinico
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ParentescoView : ContentView
    {
        /// <summary>
        /// Backing field for the list of entries shown in LvParentescos and written out by
        /// Serialize.
        /// </summary>
        ObservableCollection<ParentescoItem> parentescos;
        public ObservableCollection<ParentescoItem> Parentescos
        {
            get => parentescos;
            // The handlers replace the collection instead of clearing it, so the setter raises a
            // change notification for bindings to pick up the new instance.
            set
            {
                parentescos = value;
                OnPropertyChanged(nameof(Parentescos));
            }
        }

        #region BindableProperties
        public static BindableProperty NombreProperty = BindableProperty.Create(nameof(Nombre),
                                                                                typeof(string),
                                                                                typeof(ParentescoView),
                                                                                "", BindingMode.OneWay);

        public string Nombre
        {
            get => (string)GetValue(NombreProperty);
            set => SetValue(NombreProperty, value);
        }


        /// <summary>
        /// Two-way flag that shows or hides the editor; every change resets the entries through
        /// HandleSeleccionadoPropertyChanged.
        /// </summary>
        public static BindableProperty SeleccionadoProperty = BindableProperty.Create(nameof(Seleccionado),
                                                                                   typeof(bool),
                                                                                   typeof(ParentescoView),
                                                                                   false,
                                                                                   BindingMode.TwoWay,
                                                                                   propertyChanged: HandleSeleccionadoPropertyChanged);

        public bool Seleccionado
        {
            get => ((bool)GetValue(SeleccionadoProperty));
            set => SetValue(SeleccionadoProperty, value);
        }


        /// <summary>
        /// Two-way JSON text: it is read only on its first change and written by every later
        /// Serialize call.
        /// </summary>
        public static BindableProperty JsonProperty = BindableProperty.Create(nameof(Json),
                                                                            typeof(string),
                                                                            typeof(ParentescoView),
                                                                            "", BindingMode.TwoWay,
                                                                            propertyChanged: HandleJsonPropertyChanged);

        public string Json
        {
            get => (string)GetValue(JsonProperty);
            set => SetValue(JsonProperty, value);
        }


        /// <summary>
        /// CausaFallecimiento, Condicion and Cuales are read here only by Serialize, where each one
        /// adds extra height to every item.
        /// </summary>
        public static BindableProperty CausaFallecimientoProperty = BindableProperty.Create(nameof(CausaFallecimiento),
                                                                                            typeof(bool),
                                                                                            typeof(ParentescoView),
                                                                                            false, BindingMode.OneWay);
        public bool CausaFallecimiento
        {
            get => ((bool)GetValue(CausaFallecimientoProperty));
            set => SetValue(CausaFallecimientoProperty, value);
        }

        public static BindableProperty CondicionProperty = BindableProperty.Create(nameof(Condicion),
                                                                                    typeof(bool),
                                                                                    typeof(ParentescoView),
                                                                                    false, BindingMode.OneWay);

        public bool Condicion
        {
            get => ((bool)GetValue(CondicionProperty));
            set => SetValue(CondicionProperty, value);
        }

        public static BindableProperty CualesProperty = BindableProperty.Create(nameof(Cuales),
                                                                                typeof(bool),
                                                                                typeof(ParentescoView),
                                                                                false, BindingMode.OneWay);

        public bool Cuales
        {
            get => ((bool)GetValue(CualesProperty));
            set => SetValue(CualesProperty, value);
        }
        #endregion BindableProperties

        public ParentescoView()
        {
            InitializeComponent();
            // The Seleccionado callback runs only on a change, and the default is false, so the
            // list and add button are hidden here to match that default.
            LvParentescos.IsVisible = false;
            BtnAgregarParentesco.IsVisible = false;
            Parentescos = new ObservableCollection<ParentescoItem>();
        }

        static void HandleSeleccionadoPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var view = (ParentescoView)bindable;

            // Both controls follow the new value, so turning the flag off hides the editor and
            // turning it on shows it.
            view.LvParentescos.IsVisible = (bool)newValue;
            view.BtnAgregarParentesco.IsVisible = (bool)newValue;
            if (!(bool)newValue)
            {
                view.Parentescos = new ObservableCollection<ParentescoItem>();
            }
            else
            {
                // Turning the flag on starts from a fresh collection with one blank item, so
                // earlier entries are not kept.
                view.Parentescos = new ObservableCollection<ParentescoItem>();
                view.AddNewParentesco();
            }
            // Before Json has changed for the first time this call does nothing, because
            // _firstTime is still true.
            view.Serialize();
        }

        /// <summary>
        /// Stays true until Json changes for the first time; Serialize writes nothing while it is
        /// true.
        /// </summary>
        bool _firstTime = true;
        static void HandleJsonPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var view = (ParentescoView)bindable;
            // Only the first change is loaded. Later changes come from Serialize itself, and
            // reading them back would rebuild the collection from its own output.
            if (view._firstTime)
            {
                view._firstTime = false;
                view.Parentescos = new ObservableCollection<ParentescoItem>();
                if (newValue == null)
                {
                    view.AddNewParentesco();
                }
                else
                {
                    // The text is read as an array of ParentescoItem objects; a null result or an
                    // empty array falls back to a single blank item.
                    List<ParentescoItem> data = JsonConvert.DeserializeObject<List<ParentescoItem>>(newValue.ToString());
                    if (data == null)
                    {
                        view.AddNewParentesco();
                    }
                    else
                    {
                        if (!data.Any())
                        {
                            view.AddNewParentesco();

                        }
                        else
                        {
                            foreach (var item in data)
                            {
                                List<string> newList = new List<string>
                                {
                                    "", "", ""
                                };
                                // A non-empty Cuales list is padded in place to at least three
                                // entries: ["a"] gets two empty strings added, ["a","b"] gets one,
                                // and three or more entries are left as they are. newList is
                                // assigned only in the else branch, so a null or empty list
                                // becomes three empty strings.
                                if (item.Cuales != null && item.Cuales.Any())
                                {
                                    if (item.Cuales.Count > 0)
                                    {
                                        newList[0] = item.Cuales[0];
                                    }

                                    if (item.Cuales.Count > 1)
                                    {
                                        newList[1] = item.Cuales[1];
                                    }
                                    else
                                    {
                                        item.Cuales.Add("");
                                    }

                                    if (item.Cuales.Count > 2)
                                    {
                                        newList[2] = item.Cuales[2];
                                    }
                                    else
                                    {
                                        item.Cuales.Add("");
                                    }
                                }
                                else
                                {
                                    item.Cuales = newList;
                                }


                                // Subscribing lets an item's notifications reach
                                // Item_PropertyChanged, which calls Serialize.
                                item.PropertyChanged += view.Item_PropertyChanged;
                                view.Parentescos.Add(item);
                            }
                        }
                    }
                }
                // Runs after _firstTime is cleared, so the padded data is written back to Json and
                // the list height is set for the loaded items.
                view.Serialize();
            }
        }

        /// <summary>
        /// Clicks on the add button are ignored once the list holds 10 entries.
        /// </summary>
        int _maxElementos = 10;
        void AgregarParentesco_Clicked(object sender, EventArgs e)
        {
            if (Parentescos.Count() < _maxElementos)
                AddNewParentesco();
        }

        void Item_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Items ask for a new serialization by raising PropertyChanged with the name
            // "Serialize"; notifications with any other name are ignored.
            if (e.PropertyName == nameof(Serialize))
            {
                Serialize();
            }
        }

        void Entry_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Any text change in an entry wired to this handler reserializes the whole list.
            Serialize();
        }

        void AddNewParentesco()
        {
            ParentescoItem newParentesco = new ParentescoItem();
            newParentesco.PropertyChanged += Item_PropertyChanged;
            // Each new item starts with three empty Cuales slots, matching the padding applied to
            // loaded items.
            newParentesco.Cuales = new List<string>
            {
                "", "", ""
            };
            Parentescos.Add(newParentesco);
            Serialize();
        }

        /// <summary>
        /// Rebuilds Json from the current collection and sizes LvParentescos to fit all items. Its
        /// own write to Json is ignored by HandleJsonPropertyChanged because _firstTime is already
        /// false.
        /// </summary>
        public void Serialize()
        {
            if (!_firstTime)
            {
                Json = JsonConvert.SerializeObject(Parentescos.ToList());
                //update view height request

                #region Logica de la altura
                var defaultHeight = 65; //items por default
                // Each item's height is 65 plus the enabled extras. With all three flags on that
                // is 65 + 56 + 75 + 180 = 376, so three items request 1128.
                var causaFallecimientoH = CausaFallecimiento ? 56 : 0;
                var condicionH = Condicion ? 75 : 0;
                var cualesH = Cuales ? 180 : 0;
                var itemHeight = defaultHeight + causaFallecimientoH + condicionH + cualesH;
                var totalHeight = itemHeight * Parentescos.Count();
                LvParentescos.HeightRequest = totalHeight;
                #endregion
            }

        }

        /// <summary>
        /// The getter creates a new command on every read. Removing an item that is not in the list
        /// leaves the list unchanged, but Serialize still runs.
        /// </summary>
        public RelayCommand<ParentescoItem> DeleteCommand => new RelayCommand<ParentescoItem>(
          async (ParentescoItem item) =>
          {
              Parentescos.Remove(item);
              Serialize();
          });
    }
}
