/*
 * Lets the user edit one treatment for a patient and reports back through OnClose when the view
 * model signals it is finished. The page builds its layout in code. It uses a list whose header
 * holds the patient, diagnosis, level and pain slider, whose rows hold one switch per area, and
 * whose footer holds the doses, notes, nerve block and doctor. Each dose has five preset switches
 * and a free-entry box, all bound to the view model; the click and TextChanged handlers write the
 * chosen volume into the current Tratamiento. Init copies stored volumes back into those controls
 * at construction and whenever the view model reports a new current treatment.
 */
using FenviVia.Entities;
using FenviVia.Resources;
using FenviVia.ViewModel;
using FenviVia.Views.Common;
using GalaSoft.MvvmLight.Messaging;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace FenviVia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TratamientoPage : ContentPage
    {
        /// <summary>
        /// View model and binding context; only the four-argument constructor creates it, so the
        /// parameterless constructor leaves it null.
        /// </summary>
        TratamientoViewModel _vm;
        /// <summary>
        /// Reads through to the view model's list, which the constructor fills with the list it was
        /// given.
        /// </summary>
        public List<Tratamiento> Tratamientos
        {
            get => _vm.Tratamientos;
        }
        public string Area;
        /// <summary>
        /// Passed to BusquedaMedicosPage when the doctor search is opened.
        /// </summary>
        public long IdEvento;
        /// <summary>
        /// Raised from _vm_PropertyChanged when the view model reports a change to Close; the page
        /// does not close itself, so the subscriber decides what to do.
        /// </summary>
        public event EventHandler OnClose;
        /// <summary>
        /// Builds the controls only; no view model or binding context is set, so the bindings have
        /// nothing to resolve against.
        /// </summary>
        public TratamientoPage ()
        {
            InitializeComponent ();
        }

        public TratamientoPage(List<Tratamiento> tratamientos, string area, string paciente, long idEvento)
        {
            // Hides the navigation bar; the custom MainLabelNavigation in row 0 takes its place.
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();

            // The view model is subscribed before BindingContext and the patient data are set, so
            // a Tratamiento change raised from here on reaches Init.
            _vm = new TratamientoViewModel(tratamientos);
            _vm.PropertyChanged += _vm_PropertyChanged;
            // The bindings made in InitializeComponent, including the header and footer bound to
            // ".", resolve against this view model from now on.
            BindingContext = _vm;

            _vm.NombrePaciente = paciente;
            _vm.Tratamientos = tratamientos;
            Area = area;
            IdEvento = idEvento;

            // Init reads _vm.Tratamiento directly, so the view model must already hold a current
            // treatment here; a null one would throw at the first switch.
            Init();

        }

        /// <summary>
        /// Forwards two view-model signals: a new current treatment reloads the dose controls, and
        /// Close is passed on to OnClose listeners.
        /// </summary>
        void _vm_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Reloads presets and boxes so they show the newly selected treatment's volumes rather
            // than the previous one's.
            if (e.PropertyName == nameof(_vm.Tratamiento))
            {
                Init();
            }

            // Close is only a trigger here; its value is not read, so any change notification for
            // it raises OnClose.
            if(e.PropertyName == nameof(_vm.Close))
            {
                OnClose?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Step used by Slider_OnValueChanged; with 1 the pain slider snaps to whole numbers.
        /// </summary>
        double StepValue = 1;
        /// <summary>
        /// Copies each stored volume of the current treatment into the controls. A value of 5, 10,
        /// 15, 20 or 25 switches on the matching preset. Any other value, including 0 or a negative
        /// number, is written as text into the free-entry box; for example, 12 becomes "12".
        /// Writing that text can raise the matching TextChanged handler, which clears the presets
        /// and stores the same number again, so the stored value is unchanged. Every preset and box
        /// is cleared first, so nothing shown for an earlier treatment stays on.
        /// </summary>
        void Init()
        {
            // Emptying the boxes never writes to the treatment, because each TextChanged handler
            // skips blank text.
            _vm.Lidocaml = _vm.Dextose5_ml = _vm.Dextrose15_ml = _vm.Dextrose25_ml = _vm.Prp_ml = string.Empty;
            // Every preset flag goes off before the switches below turn on at most one per drug.
            _vm.Lidoca5ml = _vm.Lidoca10ml = _vm.Lidoca15ml = _vm.Lidoca20ml = _vm.Lidoca25ml = false;
            _vm.Dextose5_5ml = _vm.Dextose5_10ml = _vm.Dextose5_15ml = _vm.Dextose5_20ml = _vm.Dextose5_25ml = false;
            _vm.Dextrose15_5ml = _vm.Dextrose15_10ml = _vm.Dextrose15_15ml = _vm.Dextrose15_20ml = _vm.Dextrose15_25ml = false;
            _vm.Dextrose25_5ml = _vm.Dextrose25_10ml = _vm.Dextrose25_15ml = _vm.Dextrose25_20ml = _vm.Dextrose25_25ml = false;
            _vm.Prp_5ml = _vm.Prp_10ml = _vm.Prp_15ml = _vm.Prp_20ml = _vm.Prp_25ml = false;

            switch (_vm.Tratamiento.Lidoca1Bicarb)
            {
                case 5:
                    _vm.Lidoca5ml = true;
                    break;

                case 10:
                    _vm.Lidoca10ml = true;
                    break;

                case 15:
                    _vm.Lidoca15ml = true;
                    break;

                case 20:
                    _vm.Lidoca20ml = true;
                    break;

                case 25:
                    _vm.Lidoca25ml = true;
                    break;

                default:
                    // A value that is not a preset is shown as its integer text, so the box holds
                    // the exact stored number.
                    _vm.Lidocaml = _vm.Tratamiento.Lidoca1Bicarb.ToString();
                    break;
            }

            switch (_vm.Tratamiento.Dextrose5)
            {
                case 5:
                    _vm.Dextose5_5ml = true;
                    break;

                case 10:
                    _vm.Dextose5_10ml = true;
                    break;

                case 15:
                    _vm.Dextose5_15ml = true;
                    break;

                case 20:
                    _vm.Dextose5_20ml = true;
                    break;

                case 25:
                    _vm.Dextose5_25ml = true;
                    break;

                default:
                    _vm.Dextose5_ml = _vm.Tratamiento.Dextrose5.ToString();
                    break;
            }

            switch (_vm.Tratamiento.Dextrose15)
            {
                case 5:
                    _vm.Dextrose15_5ml = true;
                    break;

                case 10:
                    _vm.Dextrose15_10ml = true;
                    break;

                case 15:
                    _vm.Dextrose15_15ml = true;
                    break;

                case 20:
                    _vm.Dextrose15_20ml = true;
                    break;

                case 25:
                    _vm.Dextrose15_25ml = true;
                    break;

                default:
                    _vm.Dextrose15_ml = _vm.Tratamiento.Dextrose15.ToString();
                    break;
            }

            switch (_vm.Tratamiento.Dextrose25)
            {
                case 5:
                    _vm.Dextrose25_5ml = true;
                    break;

                case 10:
                    _vm.Dextrose25_10ml = true;
                    break;

                case 15:
                    _vm.Dextrose25_15ml = true;
                    break;

                case 20:
                    _vm.Dextrose25_20ml = true;
                    break;

                case 25:
                    _vm.Dextrose25_25ml = true;
                    break;

                default:
                    _vm.Dextrose25_ml = _vm.Tratamiento.Dextrose25.ToString();
                    break;
            }

            switch (_vm.Tratamiento.Prp)
            {
                case 5:
                    _vm.Prp_5ml = true;
                    break;

                case 10:
                    _vm.Prp_10ml = true;
                    break;

                case 15:
                    _vm.Prp_15ml = true;
                    break;

                case 20:
                    _vm.Prp_20ml = true;
                    break;

                case 25:
                    _vm.Prp_25ml = true;
                    break;

                default:
                    _vm.Prp_ml = _vm.Tratamiento.Prp.ToString();
                    break;
            }
        }

        /// <summary>
        /// Runs after the switch has flipped Lidoca5ml. Turning the preset off falls through the
        /// check, so the stored volume keeps its previous value.
        /// </summary>
        private void Lidoca5ml_OnClicked(object sender, EventArgs e)
        {
            if (_vm.Lidoca5ml)
            {
                _vm.Lidoca10ml = false;
                _vm.Lidoca15ml = false;
                _vm.Lidoca20ml = false;
                _vm.Lidoca25ml = false;
                // Clearing the box to empty does not re-enter the text logic, because
                // Lidocaml_TextChanged ignores blank text.
                _vm.Lidocaml = string.Empty;

                // The treatment is updated directly on the entity; no view-model setter is
                // involved.
                _vm.Tratamiento.Lidoca1Bicarb = 5;
            }
        }

        /// <summary>
        /// Same pattern as the 5 ml preset: when switched on, it clears the other four presets and
        /// the box, then stores 10.
        /// </summary>
        private void Lidoca10ml_OnClicked(object sender, EventArgs e)
        {
            if (_vm.Lidoca10ml)
            {
                _vm.Lidoca5ml = false;
                _vm.Lidoca15ml = false;
                _vm.Lidoca20ml = false;
                _vm.Lidoca25ml = false;
                _vm.Lidocaml = string.Empty;

                _vm.Tratamiento.Lidoca1Bicarb = 10;
            }
        }

        /// <summary>
        /// When switched on, clears the other presets and the box and stores 15; switching it off
        /// changes nothing.
        /// </summary>
        private void Lidoca15ml_OnClicked(object sender, EventArgs e)
        {
            if (_vm.Lidoca15ml)
            {
                _vm.Lidoca10ml = false;
                _vm.Lidoca5ml = false;
                _vm.Lidoca20ml = false;
                _vm.Lidoca25ml = false;
                _vm.Lidocaml = string.Empty;

                _vm.Tratamiento.Lidoca1Bicarb = 15;
            }
        }

        /// <summary>
        /// When switched on, clears the other presets and the box and stores 20.
        /// </summary>
        private void Lidoca20ml_OnClicked(object sender, EventArgs e)
        {
            if (_vm.Lidoca20ml)
            {
                _vm.Lidoca10ml = false;
                _vm.Lidoca15ml = false;
                _vm.Lidoca5ml = false;
                _vm.Lidoca25ml = false;
                _vm.Lidocaml = string.Empty;

                _vm.Tratamiento.Lidoca1Bicarb = 20;
            }
        }

        /// <summary>
        /// When switched on, clears the other presets and the box and stores 25.
        /// </summary>
        private void Lidoca25ml_OnClicked(object sender, EventArgs e)
        {
            if (_vm.Lidoca25ml)
            {
                _vm.Lidoca10ml = false;
                _vm.Lidoca15ml = false;
                _vm.Lidoca20ml = false;
                _vm.Lidoca5ml = false;
                _vm.Lidocaml = string.Empty;

                _vm.Tratamiento.Lidoca1Bicarb = 25;
            }
        }

        /// <summary>
        /// Handles typed amounts for the lidocaine dose, reading the text from the view model
        /// property bound to the box.
        /// </summary>
        private void Lidocaml_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Blank text, whether typed or set by Init or a preset, is ignored and the stored
            // volume keeps its value.
            if (!string.IsNullOrWhiteSpace(_vm.Lidocaml))
            {
                // Presets are cleared before parsing, so even rejected text leaves no preset
                // switched on.
                _vm.Lidoca5ml = false;
                _vm.Lidoca10ml = false;
                _vm.Lidoca15ml = false;
                _vm.Lidoca20ml = false;
                _vm.Lidoca25ml = false;

                int result = 0;
                // Uses the default integer style: "12" stores 12, " 7 " stores 7, and "-3" stores
                // -3. "1.5", "abc" or a number beyond int range fails and shows the alert.
                if (!int.TryParse(_vm.Lidocaml, out result))
                {
                    // The alert is not awaited; the box is cleared straight away. The empty text
                    // that follows is ignored by the blank check above, so the stored volume stays
                    // as it was.
                    DisplayAlert("Error", AppResources.SoloSePermitenNumeroEnteros, "OK");
                    _vm.Lidocaml = string.Empty;
                }
                else
                {
                    _vm.Tratamiento.Lidoca1Bicarb = result;
                }
            }
        }



        /// <summary>
        /// Dextrose 5% preset handlers follow the lidocaine pattern: act only when switched on,
        /// clear the sibling presets and Dextose5_ml, then store the volume.
        /// </summary>
        private void Dextose5_5ml_OnClicked(object sender, EventArgs e)
        {
            if (_vm.Dextose5_5ml)
            {
                _vm.Dextose5_10ml = false;
                _vm.Dextose5_15ml = false;
                _vm.Dextose5_20ml = false;
                _vm.Dextose5_25ml = false;
                _vm.Dextose5_ml = string.Empty;

                // Writes the entity's Dextrose5, while the view-model flags and box use the
                // Dextose5 spelling.
                _vm.Tratamiento.Dextrose5 = 5;
            }
        }

        private void Dextose5_10ml_OnClicked(object sender, EventArgs e)
        {
            if (_vm.Dextose5_10ml)
            {
                _vm.Dextose5_5ml = false;
                _vm.Dextose5_15ml = false;
                _vm.Dextose5_20ml = false;
                _vm.Dextose5_25ml = false;
                _vm.Dextose5_ml = string.Empty;

                _vm.Tratamiento.Dextrose5 = 10;
            }
        }

        private void Dextose5_15ml_OnClicked(object sender, EventArgs e)
        {
            if (_vm.Dextose5_15ml)
            {
                _vm.Dextose5_10ml = false;
                _vm.Dextose5_5ml = false;
                _vm.Dextose5_20ml = false;
                _vm.Dextose5_25ml = false;
                _vm.Dextose5_ml = string.Empty;

                _vm.Tratamiento.Dextrose5 = 15;
            }
        }

        private void Dextose5_20ml_OnClicked(object sender, EventArgs e)
        {
            if (_vm.Dextose5_20ml)
            {
                _vm.Dextose5_10ml = false;
                _vm.Dextose5_15ml = false;
                _vm.Dextose5_5ml = false;
                _vm.Dextose5_25ml = false;
                _vm.Dextose5_ml = string.Empty;

                _vm.Tratamiento.Dextrose5 = 20;
            }
        }

        private void Dextose5_25ml_OnClicked(object sender, EventArgs e)
        {
            if (_vm.Dextose5_25ml)
            {
                _vm.Dextose5_10ml = false;
                _vm.Dextose5_15ml = false;
                _vm.Dextose5_20ml = false;
                _vm.Dextose5_5ml = false;
                _vm.Dextose5_ml = string.Empty;

                _vm.Tratamiento.Dextrose5 = 25;
            }
        }

        /// <summary>
        /// Same parsing rules as Lidocaml_TextChanged, applied to Dextose5_ml and stored in
        /// Dextrose5.
        /// </summary>
        private void Dextose5_ml_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!string.IsNullOrWhiteSpace(_vm.Dextose5_ml))
            {

                _vm.Dextose5_5ml = false;
                _vm.Dextose5_10ml = false;
                _vm.Dextose5_15ml = false;
                _vm.Dextose5_20ml = false;
                _vm.Dextose5_25ml = false;

                int result = 0;
                // For example, "8" stores 8 and leaves all five presets off; "8.5" raises the
                // alert and empties the box.
                if (!int.TryParse(_vm.Dextose5_ml, out result))
                {
                    DisplayAlert("Error", AppResources.SoloSePermitenNumeroEnteros, "OK");
                    _vm.Dextose5_ml = string.Empty;
                }
                else
                {
                    _vm.Tratamiento.Dextrose5 = result;
                }
            }
        }


        /// <summary>
        /// Dextrose 15% presets: the handler names say Dextose15, but the flags, box and entity
        /// field they touch say Dextrose15.
        /// </summary>
        private void Dextose15_5ml_OnClicked(object sender, EventArgs e)
        {
            if (_vm.Dextrose15_5ml)
            {
                _vm.Dextrose15_10ml = false;
                _vm.Dextrose15_15ml = false;
                _vm.Dextrose15_20ml = false;
                _vm.Dextrose15_25ml = false;
                _vm.Dextrose15_ml = string.Empty;

                // Stores 5 only after the four sibling flags and the box have been cleared.
                _vm.Tratamiento.Dextrose15 = 5;
            }
        }

        private void Dextose15_10ml_OnClicked(object sender, EventArgs e)
        {
            if (_vm.Dextrose15_10ml)
            {
                _vm.Dextrose15_5ml = false;
                _vm.Dextrose15_15ml = false;
                _vm.Dextrose15_20ml = false;
                _vm.Dextrose15_25ml = false;
                _vm.Dextrose15_ml = string.Empty;

                _vm.Tratamiento.Dextrose15 = 10;
            }
        }

        private void Dextose15_15ml_OnClicked(object sender, EventArgs e)
        {
            if (_vm.Dextrose15_15ml)
            {
                _vm.Dextrose15_10ml = false;
                _vm.Dextrose15_5ml = false;
                _vm.Dextrose15_20ml = false;
                _vm.Dextrose15_25ml = false;
                _vm.Dextrose15_ml = string.Empty;

                _vm.Tratamiento.Dextrose15 = 15;
            }
        }

        private void Dextose15_20ml_OnClicked(object sender, EventArgs e)
        {
            if (_vm.Dextrose15_20ml)
            {
                _vm.Dextrose15_10ml = false;
                _vm.Dextrose15_15ml = false;
                _vm.Dextrose15_5ml = false;
                _vm.Dextrose15_25ml = false;
                _vm.Dextrose15_ml = string.Empty;

                _vm.Tratamiento.Dextrose15 = 20;
            }
        }

        private void Dextose15_25ml_OnClicked(object sender, EventArgs e)
        {
            if (_vm.Dextrose15_25ml)
            {
                _vm.Dextrose15_10ml = false;
                _vm.Dextrose15_15ml = false;
                _vm.Dextrose15_20ml = false;
                _vm.Dextrose15_5ml = false;
                _vm.Dextrose15_ml = string.Empty;

                _vm.Tratamiento.Dextrose15 = 25;
            }
        }

        /// <summary>
        /// Same parsing rules as the other boxes, stored in Dextrose15.
        /// </summary>
        private void Dextose15_ml_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!string.IsNullOrWhiteSpace(_vm.Dextrose15_ml))
            {
                _vm.Dextrose15_5ml = false;
                _vm.Dextrose15_10ml = false;
                _vm.Dextrose15_15ml = false;
                _vm.Dextrose15_20ml = false;
                _vm.Dextrose15_25ml = false;

                int result = 0;
                if (!int.TryParse(_vm.Dextrose15_ml, out result))
                {
                    DisplayAlert("Error", AppResources.SoloSePermitenNumeroEnteros, "OK");
                    _vm.Dextrose15_ml = string.Empty;
                }
                else
                {
                    _vm.Tratamiento.Dextrose15 = result;
                }
            }
        }

        /// <summary>
        /// Dextrose 25% presets follow the same switch-on-only pattern with Dextrose25 flags and
        /// box.
        /// </summary>
        private void Dextose25_5ml_OnClicked(object sender, EventArgs e)
        {
            if (_vm.Dextrose25_5ml)
            {
                _vm.Dextrose25_10ml = false;
                _vm.Dextrose25_15ml = false;
                _vm.Dextrose25_20ml = false;
                _vm.Dextrose25_25ml = false;
                _vm.Dextrose25_ml = string.Empty;

                _vm.Tratamiento.Dextrose25 = 5;
            }
        }

        private void Dextose25_10ml_OnClicked(object sender, EventArgs e)
        {
            if (_vm.Dextrose25_10ml)
            {
                _vm.Dextrose25_5ml = false;
                _vm.Dextrose25_15ml = false;
                _vm.Dextrose25_20ml = false;
                _vm.Dextrose25_25ml = false;
                _vm.Dextrose25_ml = string.Empty;

                _vm.Tratamiento.Dextrose25 = 10;
            }
        }

        private void Dextose25_15ml_OnClicked(object sender, EventArgs e)
        {
            if (_vm.Dextrose25_15ml)
            {
                _vm.Dextrose25_10ml = false;
                _vm.Dextrose25_5ml = false;
                _vm.Dextrose25_20ml = false;
                _vm.Dextrose25_25ml = false;
                _vm.Dextrose25_ml = string.Empty;

                _vm.Tratamiento.Dextrose25 = 15;
            }
        }

        private void Dextose25_20ml_OnClicked(object sender, EventArgs e)
        {
            if (_vm.Dextrose25_20ml)
            {
                _vm.Dextrose25_10ml = false;
                _vm.Dextrose25_15ml = false;
                _vm.Dextrose25_5ml = false;
                _vm.Dextrose25_25ml = false;
                _vm.Dextrose25_ml = string.Empty;

                _vm.Tratamiento.Dextrose25 = 20;
            }
        }

        private void Dextose25_25ml_OnClicked(object sender, EventArgs e)
        {
            if (_vm.Dextrose25_25ml)
            {
                _vm.Dextrose25_10ml = false;
                _vm.Dextrose25_15ml = false;
                _vm.Dextrose25_20ml = false;
                _vm.Dextrose25_5ml = false;
                _vm.Dextrose25_ml = string.Empty;

                _vm.Tratamiento.Dextrose25 = 25;
            }
        }

        /// <summary>
        /// Same parsing rules as the other boxes, stored in Dextrose25.
        /// </summary>
        private void Dextose25_ml_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!string.IsNullOrWhiteSpace(_vm.Dextrose25_ml))
            {
                _vm.Dextrose25_5ml = false;
                _vm.Dextrose25_10ml = false;
                _vm.Dextrose25_15ml = false;
                _vm.Dextrose25_20ml = false;
                _vm.Dextrose25_25ml = false;

                int result = 0;
                if (!int.TryParse(_vm.Dextrose25_ml, out result))
                {
                    DisplayAlert("Error", AppResources.SoloSePermitenNumeroEnteros, "OK");
                    _vm.Dextrose25_ml = string.Empty;
                }
                else
                {
                    _vm.Tratamiento.Dextrose25 = result;
                }
            }
        }

        /// <summary>
        /// PRP presets follow the same switch-on-only pattern with the Prp flags and box.
        /// </summary>
        private void Prp_5ml_OnClicked(object sender, EventArgs e)
        {
            if (_vm.Prp_5ml)
            {
                _vm.Prp_10ml = false;
                _vm.Prp_15ml = false;
                _vm.Prp_20ml = false;
                _vm.Prp_25ml = false;
                _vm.Prp_ml = string.Empty;

                _vm.Tratamiento.Prp = 5;
            }
        }

        private void Prp_10ml_OnClicked(object sender, EventArgs e)
        {
            if (_vm.Prp_10ml)
            {
                _vm.Prp_5ml = false;
                _vm.Prp_15ml = false;
                _vm.Prp_20ml = false;
                _vm.Prp_25ml = false;
                _vm.Prp_ml = string.Empty;

                _vm.Tratamiento.Prp = 10;
            }
        }

        private void Prp_15ml_OnClicked(object sender, EventArgs e)
        {
            if (_vm.Prp_15ml)
            {
                _vm.Prp_10ml = false;
                _vm.Prp_5ml = false;
                _vm.Prp_20ml = false;
                _vm.Prp_25ml = false;
                _vm.Prp_ml = string.Empty;

                _vm.Tratamiento.Prp = 15;
            }
        }

        private void Prp_20ml_OnClicked(object sender, EventArgs e)
        {
            if (_vm.Prp_20ml)
            {
                _vm.Prp_10ml = false;
                _vm.Prp_15ml = false;
                _vm.Prp_5ml = false;
                _vm.Prp_25ml = false;
                _vm.Prp_ml = string.Empty;

                _vm.Tratamiento.Prp = 20;
            }
        }

        private void Prp_25ml_OnClicked(object sender, EventArgs e)
        {
            if (_vm.Prp_25ml)
            {
                _vm.Prp_10ml = false;
                _vm.Prp_15ml = false;
                _vm.Prp_20ml = false;
                _vm.Prp_5ml = false;
                _vm.Prp_ml = string.Empty;

                _vm.Tratamiento.Prp = 25;
            }
        }

        /// <summary>
        /// Same parsing rules as the other boxes, stored in Prp.
        /// </summary>
        private void Prp_ml_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!string.IsNullOrWhiteSpace(_vm.Prp_ml))
            {
                _vm.Prp_5ml = false;
                _vm.Prp_10ml = false;
                _vm.Prp_15ml = false;
                _vm.Prp_20ml = false;
                _vm.Prp_25ml = false;

                int result = 0;
                if (!int.TryParse(_vm.Prp_ml, out result))
                {
                    DisplayAlert("Error", AppResources.SoloSePermitenNumeroEnteros, "OK");
                    _vm.Prp_ml = string.Empty;
                }
                else
                {
                    _vm.Tratamiento.Prp = result;
                }
            }
        }

        /// <summary>
        /// Snaps the pain slider to multiples of StepValue. Math.Round rounds halves to even: 3.6
        /// becomes 4, 2.5 becomes 2, and 3.5 becomes 4.
        /// </summary>
        void Slider_OnValueChanged(object sender, ValueChangedEventArgs e)
        {
            var newStep = Math.Round(e.NewValue / StepValue);
            // Attached only to the pain slider in the header, so the sender is that Slider.
            var obj = sender as Slider;
            // Setting Value raises ValueChanged again with an already-rounded number; that pass
            // sets the same value, so no further change event follows. The two-way binding then
            // writes the whole number to Tratamiento.Dolor.
            obj.Value = newStep * StepValue;
        }

        void TapGestureRecognizer_OnTapped(object sender, System.EventArgs e)
        {
            // Subscribes before opening the search page so its reply is caught. The trailing null
            // accepts the message from any BusquedaMedicosPage.
            MessagingCenter.Subscribe<BusquedaMedicosPage, Medico>(this, "BuscarMedico", (page, medico) =>
            {

                // Unsubscribes on the first message, so each tap takes at most one selection.
                MessagingCenter.Unsubscribe<BusquedaMedicosPage, Medico>(this, "BuscarMedico");

                // A null doctor leaves IdMedico and MedicoOtro as they were.
                if (medico != null)
                {
                    _vm.Tratamiento.IdMedico = medico.IdMedico;
                    // The footer label bound to MedicoOtro shows this name in place of the "select
                    // a doctor" prompt.
                    _vm.Tratamiento.MedicoOtro = medico.Nombre;
                }

            }, null);

            // The push is not awaited; the reply arrives later through the subscription above.
            Navigation.PushModalAsync(new BusquedaMedicosPage(IdEvento));
        }

        // Controls built by InitializeComponent below; the page has no XAML.
        ListView Lista;
        GradientButton ButtonAceptar;
        GradientButtonSec ButtonCancelar;

        /// <summary>
        /// Builds a three-row grid: 44 for the navigation bar, star for the list, and auto for the
        /// buttons. The header image spans rows 0 and 1 with a negative top margin. The list binds
        /// its header and footer to ".", so their templates get the view model itself and bind to
        /// paths like Tratamiento.Dolor. The activity indicator spans all rows, is added last so it
        /// draws on top, and shows while IsLoading is true.
        /// </summary>
        private void InitializeComponent() {
            var tratamientoPage = this;
            tratamientoPage.SetValue (Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);

            var grid = new Grid ();
            grid.RowDefinitions.Add (new RowDefinition { Height = new GridLength (44) });
            grid.RowDefinitions.Add (new RowDefinition { Height = new GridLength (1, GridUnitType.Star) });
            grid.RowDefinitions.Add (new RowDefinition { Height = GridLength.Auto });

            var image = new Image {
                Margin = new Thickness (0, -50, 0, 0),
                Aspect = Aspect.AspectFill,
                HeightRequest = 100,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Source = ImageSource.FromFile ("main_button.png"),
                VerticalOptions = LayoutOptions.Start
            };
            Grid.SetRow (image, 0);
            Grid.SetRowSpan (image, 2);
            grid.Children.Add (image);

            var navigation = new MainLabelNavigation { HorizontalOptions = LayoutOptions.FillAndExpand };
            navigation.SetValue (MainLabelNavigation.IsVisibleMenuProperty, false);
            navigation.SetValue (MainLabelNavigation.LabelTextProperty, AppResources.Tratamiento);
            Grid.SetRow (navigation, 0);
            grid.Children.Add (navigation);

            var listaGrid = new Grid ();
            Grid.SetRow (listaGrid, 1);

            var lista = new ListView (ListViewCachingStrategy.RecycleElement) {
                Margin = new Thickness (10),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                SelectionMode = ListViewSelectionMode.None,
                SeparatorColor = (Color)Application.Current.Resources["ListViewSeparatorColor"],
                SeparatorVisibility = SeparatorVisibility.None,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            lista.SetBinding (ListView.FooterProperty, new Binding ("."));
            lista.SetBinding (ListView.HeaderProperty, new Binding ("."));
            lista.SetBinding (ListView.ItemsSourceProperty, new Binding ("Tratamientos"));

            var headerLoader = new HeaderTemplateLoader { root = tratamientoPage };
            var headerTemplate = new DataTemplate (headerLoader.LoadDataTemplate);
            headerLoader.parentValues = new object[] { headerTemplate, lista, listaGrid, grid, tratamientoPage };
            lista.HeaderTemplate = headerTemplate;

            var itemLoader = new ItemTemplateLoader { root = tratamientoPage };
            var itemTemplate = new DataTemplate (itemLoader.LoadDataTemplate);
            itemLoader.parentValues = new object[] { itemTemplate, lista, listaGrid, grid, tratamientoPage };
            lista.ItemTemplate = itemTemplate;

            var footerLoader = new FooterTemplateLoader { root = tratamientoPage };
            var footerTemplate = new DataTemplate (footerLoader.LoadDataTemplate);
            footerLoader.parentValues = new object[] { footerTemplate, lista, listaGrid, grid, tratamientoPage };
            lista.FooterTemplate = footerTemplate;

            listaGrid.Children.Add (lista);
            grid.Children.Add (listaGrid);

            var buttonsGrid = new Grid ();
            Grid.SetRow (buttonsGrid, 2);
            buttonsGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (1, GridUnitType.Star) });
            buttonsGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (1, GridUnitType.Star) });

            var buttonAceptar = new GradientButton ();
            buttonAceptar.SetValue (View.MarginProperty, new Thickness (0, 0, 0, 10));
            buttonAceptar.SetBinding (GradientButton.CommandProperty, new Binding ("AceptarCommand"));
            buttonAceptar.SetValue (View.HorizontalOptionsProperty, LayoutOptions.FillAndExpand);
            buttonAceptar.SetValue (GradientButton.TextProperty, AppResources.Aceptar);
            buttonAceptar.SetValue (View.VerticalOptionsProperty, LayoutOptions.EndAndExpand);
            buttonsGrid.Children.Add (buttonAceptar);

            var buttonCancelar = new GradientButtonSec ();
            Grid.SetColumn (buttonCancelar, 1);
            buttonCancelar.SetValue (View.MarginProperty, new Thickness (0, 0, 0, 10));
            buttonCancelar.SetBinding (GradientButtonSec.CommandProperty, new Binding ("CancelarCommand"));
            buttonCancelar.SetValue (View.HorizontalOptionsProperty, LayoutOptions.FillAndExpand);
            buttonCancelar.SetValue (GradientButtonSec.TextProperty, AppResources.Cancelar);
            buttonCancelar.SetValue (View.VerticalOptionsProperty, LayoutOptions.EndAndExpand);
            buttonsGrid.Children.Add (buttonCancelar);

            grid.Children.Add (buttonsGrid);

            var activityIndicator = new CustomActivityIndicator {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow (activityIndicator, 0);
            Grid.SetRowSpan (activityIndicator, 3);
            activityIndicator.SetBinding (VisualElement.IsVisibleProperty, new Binding ("IsLoading"));
            grid.Children.Add (activityIndicator);

            Lista = lista;
            ButtonAceptar = buttonAceptar;
            ButtonCancelar = buttonCancelar;

            tratamientoPage.Content = grid;
        }

        private sealed partial class HeaderTemplateLoader {
            /// <summary>
            /// Set just after the DataTemplate is created: the template, the ListView, the list's
            /// grid, the root grid and the page, in that order.
            /// </summary>
            internal object[] parentValues;
            /// <summary>
            /// The page whose builder method creates the content.
            /// </summary>
            internal TratamientoPage root;

            /// <summary>
            /// Each call makes a new DataTemplate and builds it at once, so every header instance
            /// has its own controls and name scope.
            /// </summary>
            internal object LoadDataTemplate() => root.CreateTratamientoTemplate().CreateContent();
        }

        /// <summary>
        /// Builds each area row; parentValues as in HeaderTemplateLoader.
        /// </summary>
        private sealed class ItemTemplateLoader {
            internal object[] parentValues;
            internal TratamientoPage root;

            /// <summary>
            /// With RecycleElement caching, a cell built here is rebound to other items rather than
            /// rebuilt for each one.
            /// </summary>
            internal object LoadDataTemplate() => root.CreateAreaCell();
        }

        /// <summary>
        /// Builds the doses footer; parentValues as in HeaderTemplateLoader.
        /// </summary>
        private sealed class FooterTemplateLoader {
            internal object[] parentValues;
            internal TratamientoPage root;

            /// <summary>
            /// Builds fresh footer controls on each call, with handlers wired to this page.
            /// </summary>
            internal object LoadDataTemplate() => root.CreateDosisTemplate().CreateContent();
        }

        /// <summary>
        /// Header content laid out in nine auto-height rows, 0 to 8: alternating section titles and
        /// their controls for patient, diagnosis, level and pain, ending with the title above the
        /// area rows.
        /// </summary>
        private DataTemplate CreateTratamientoTemplate()
        {
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    Margin = new Thickness(10, 0),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                // A scope local to this header grid, so the name "LblDolor" registered below is
                // looked up within this header only.
                INameScope nameScope = new NameScope();
                NameScope.SetNameScope(grid, nameScope);

                // Nine rows, one for each row index used below (0 to 8).
                for (int i = 0; i < 9; i++)
                    grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                grid.Children.Add(CreateSectionLabel(AppResources.Paciente, 0));

                var nombreLabel = new Label
                {
                    FontAttributes = FontAttributes.Bold,
                    FontSize = 20
                };
                Grid.SetRow(nombreLabel, 1);
                // Resolves against the view model, because the header's binding context is the
                // list's own.
                nombreLabel.SetBinding(Label.TextProperty, "NombrePaciente");
                nombreLabel.SetDynamicResource(Label.TextColorProperty, "PrimaryTextColor");
                grid.Children.Add(nombreLabel);

                grid.Children.Add(CreateSectionLabel(AppResources.DiagnosticoTratamiento, 2));

                var diagnosticoEditor = new Editor { AutoSize = EditorAutoSizeOption.TextChanges };
                Grid.SetRow(diagnosticoEditor, 3);
                // Editor text binds two-way by default, so typing writes straight into
                // Tratamiento.Diagnostico.
                diagnosticoEditor.SetBinding(Editor.TextProperty, "Tratamiento.Diagnostico");
                grid.Children.Add(diagnosticoEditor);

                grid.Children.Add(CreateSectionLabel(AppResources.NivelElegible, 4));

                var nivelGrid = new Grid
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                Grid.SetRow(nivelGrid, 5);
                // Star, auto, star: the level control sits in the middle and the two labels share
                // the remaining width.
                nivelGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                nivelGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                nivelGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

                var pobreLabel = new Label
                {
                    FontAttributes = FontAttributes.Bold,
                    FontSize = 17,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    HorizontalTextAlignment = TextAlignment.Start,
                    Text = AppResources.Pobre,
                    TextColor = Color.Black,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    VerticalTextAlignment = TextAlignment.Center
                };
                Grid.SetColumn(pobreLabel, 0);
                nivelGrid.Children.Add(pobreLabel);

                var nivelView = new NivelView { HorizontalOptions = LayoutOptions.FillAndExpand };
                Grid.SetColumn(nivelView, 1);
                // The rating bound here is the treatment's NivelElegible; the labels either side
                // mark its low and high ends.
                nivelView.SetBinding(NivelView.RatingProperty, "Tratamiento.NivelElegible");
                nivelView.SetValue(NivelView.SizeProperty, 50);
                nivelGrid.Children.Add(nivelView);

                var buenoLabel = new Label
                {
                    FontAttributes = FontAttributes.Bold,
                    FontSize = 17,
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    HorizontalTextAlignment = TextAlignment.End,
                    Text = AppResources.Bueno,
                    TextColor = Color.Black,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    VerticalTextAlignment = TextAlignment.Center
                };
                Grid.SetColumn(buenoLabel, 2);
                nivelGrid.Children.Add(buenoLabel);

                grid.Children.Add(nivelGrid);

                grid.Children.Add(CreateSectionLabel(AppResources.RangoDolor, 6));

                var dolorStack = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Orientation = StackOrientation.Horizontal
                };
                Grid.SetRow(dolorStack, 7);

                var lblDolor = new Label
                {
                    StyleId = "LblDolor",
                    FontAttributes = FontAttributes.Bold,
                    FontSize = 24,
                    TextColor = Color.Black
                };
                // Registered in the header's scope so the label can be found by name from the
                // template root.
                nameScope.RegisterName("LblDolor", lblDolor);
                // Shows the same value the slider writes, so the number follows the snapped
                // position.
                lblDolor.SetBinding(Label.TextProperty, "Tratamiento.Dolor");
                dolorStack.Children.Add(lblDolor);

                // Range 1 to 10; with StepValue 1 the slider can rest only on the ten whole
                // values.
                var dolorSlider = new Slider
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Maximum = 10,
                    MaximumTrackColor = Color.DarkGray,
                    Minimum = 1,
                    MinimumTrackColor = (Color)Application.Current.Resources["AccentColor"]
                };
                // The handler is attached before the binding, so the first value pushed from the
                // treatment is snapped as well.
                dolorSlider.ValueChanged += Slider_OnValueChanged;
                // Slider.Value binds two-way by default, so snapped values are written back to
                // Tratamiento.Dolor.
                dolorSlider.SetBinding(Slider.ValueProperty, "Tratamiento.Dolor");
                dolorStack.Children.Add(dolorSlider);

                grid.Children.Add(dolorStack);

                // Titles the area rows that the item template draws below the header.
                grid.Children.Add(CreateSectionLabel(AppResources.Tratamientos, 8));

                return grid;
            });
        }

        /// <summary>
        /// The row is only used inside a Grid; in the footer's StackLayout the 0 passed in has no
        /// effect.
        /// </summary>
        private static Label CreateSectionLabel(string text, int row)
        {
            var label = new Label
            {
                FontAttributes = FontAttributes.Bold,
                FontSize = 18,
                Text = text
            };
            Grid.SetRow(label, row);
            // A dynamic resource, so the colour follows later changes to SecondaryTextColor.
            label.SetDynamicResource(Label.TextColorProperty, "SecondaryTextColor");
            return label;
        }

        /// <summary>
        /// One row per list item. Each item is a Tratamiento, so the paths go through its Area.
        /// </summary>
        private ViewCell CreateAreaCell()
        {
            var nombre = new Label();
            nombre.SetBinding(Label.TextProperty, "Area.Nombre");

            var descripcion = new Label { FontSize = 10 };
            descripcion.SetBinding(Label.TextProperty, "Area.Descripcion");

            var textos = new StackLayout { VerticalOptions = LayoutOptions.CenterAndExpand };
            textos.Children.Add(nombre);
            textos.Children.Add(descripcion);

            var seleccionado = new Switch();
            Grid.SetColumn(seleccionado, 1);
            // The switch binds two-way by default, so toggling it writes Area.Seleccionado on that
            // item.
            seleccionado.SetBinding(Switch.IsToggledProperty, "Area.Seleccionado");

            var grid = new Grid { Margin = new Thickness(10, 0) };
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            grid.Children.Add(textos);
            grid.Children.Add(seleccionado);

            return new ViewCell { View = grid };
        }

        /// <summary>
        /// The list footer: the dose of each drug (a 5 to 25 ml preset or a typed amount), the
        /// notes, the nerve block and the treating doctor. It binds to the view model, as the
        /// header does.
        /// </summary>
        private DataTemplate CreateDosisTemplate()
        {
            // Footer content stacked vertically, so the row argument given to CreateSectionLabel
            // here is ignored.
            return new DataTemplate(() =>
            {
                var stack = new StackLayout { Margin = new Thickness(10, 0), Spacing = 5 };
                stack.Children.Add(CreateSectionLabel(AppResources.Dosis, 0));
                // "Lidoca{0}ml" becomes Lidoca5ml through Lidoca25ml, so the handlers must come in
                // 5, 10, 15, 20, 25 order to match the switch each one checks.
                stack.Children.Add(CreateDosisView("Lidocaína 1% + bicarbonato", "Lidoca{0}ml", "Lidocaml", Lidocaml_TextChanged,
                    Lidoca5ml_OnClicked, Lidoca10ml_OnClicked, Lidoca15ml_OnClicked, Lidoca20ml_OnClicked, Lidoca25ml_OnClicked));
                // Flag paths and box path use the Dextose5 spelling of the view model.
                stack.Children.Add(CreateDosisView("Dextrosa 5%", "Dextose5_{0}ml", "Dextose5_ml", Dextose5_ml_TextChanged,
                    Dextose5_5ml_OnClicked, Dextose5_10ml_OnClicked, Dextose5_15ml_OnClicked, Dextose5_20ml_OnClicked, Dextose5_25ml_OnClicked));
                // The handlers say Dextose15/Dextose25; the view model properties say Dextrose15/Dextrose25.
                stack.Children.Add(CreateDosisView("Dextrosa 15%", "Dextrose15_{0}ml", "Dextrose15_ml", Dextose15_ml_TextChanged,
                    Dextose15_5ml_OnClicked, Dextose15_10ml_OnClicked, Dextose15_15ml_OnClicked, Dextose15_20ml_OnClicked, Dextose15_25ml_OnClicked));
                // Same wiring for dextrose 25%: the paths use Dextrose25 and the handlers
                // Dextose25.
                stack.Children.Add(CreateDosisView("Dextrosa 25%", "Dextrose25_{0}ml", "Dextrose25_ml", Dextose25_ml_TextChanged,
                    Dextose25_5ml_OnClicked, Dextose25_10ml_OnClicked, Dextose25_15ml_OnClicked, Dextose25_20ml_OnClicked, Dextose25_25ml_OnClicked));
                // PRP uses the Prp_ prefix for both the flags and the box.
                stack.Children.Add(CreateDosisView("PRP", "Prp_{0}ml", "Prp_ml", Prp_ml_TextChanged,
                    Prp_5ml_OnClicked, Prp_10ml_OnClicked, Prp_15ml_OnClicked, Prp_20ml_OnClicked, Prp_25ml_OnClicked));

                stack.Children.Add(CreateSectionLabel(AppResources.Observaciones, 0));
                var observacionesEditor = new Editor { AutoSize = EditorAutoSizeOption.TextChanges };
                // Two-way by default, so notes go straight into Tratamiento.Observaciones.
                observacionesEditor.SetBinding(Editor.TextProperty, "Tratamiento.Observaciones");
                stack.Children.Add(observacionesEditor);

                var bloqueoStack = new StackLayout { Orientation = StackOrientation.Horizontal };
                bloqueoStack.Children.Add(CreateSectionLabel(AppResources.BloqueNervio, 0));
                var bloqueoSwitch = new Switch { HorizontalOptions = LayoutOptions.EndAndExpand };
                // Toggling writes Tratamiento.BloqueNervio through the default two-way binding.
                bloqueoSwitch.SetBinding(Switch.IsToggledProperty, "Tratamiento.BloqueNervio");
                bloqueoStack.Children.Add(bloqueoSwitch);
                stack.Children.Add(bloqueoStack);

                stack.Children.Add(CreateSectionLabel(AppResources.MedicoTratante, 0));
                // Tapping the doctor's name opens the doctor search; with no doctor yet it asks for one.
                var medicoLabel = new Label { FontSize = 17, Margin = new Thickness(0, 0, 0, 10) };
                // TargetNullValue replaces only a null name; an empty string shows as empty text.
                medicoLabel.SetBinding(Label.TextProperty, new Binding("Tratamiento.MedicoOtro") { TargetNullValue = AppResources.SeleccionarMedico });
                medicoLabel.SetDynamicResource(Label.TextColorProperty, "AccentColor");
                var medicoTap = new TapGestureRecognizer();
                // Each tap starts one doctor search through TapGestureRecognizer_OnTapped.
                medicoTap.Tapped += TapGestureRecognizer_OnTapped;
                medicoLabel.GestureRecognizers.Add(medicoTap);
                stack.Children.Add(medicoLabel);

                return stack;
            });
        }

        /// <summary>
        /// One drug: its name, five preset switches bound to presetPath with 5, 10, 15, 20 and 25
        /// filled in, and an entry for any other amount bound to cantidadPath.
        /// </summary>
        private static View CreateDosisView(string nombre, string presetPath, string cantidadPath,
            EventHandler<TextChangedEventArgs> cantidadChanged, params EventHandler[] presetClicked)
        {
            // Row 0 holds the drug name; row 1, 40 high, holds one column per preset and a last
            // column for the box.
            var grid = new Grid { ColumnSpacing = 5 };
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40) });
            // Spans from column 0 up to, but not including, column Length + 1; with five presets
            // that is columns 0 to 5, over the presets and the box.
            grid.Children.Add(new Label { Text = nombre, FontAttributes = FontAttributes.Bold, TextColor = Color.Black }, 0, presetClicked.Length + 1, 0, 1);

            for (int i = 0; i < presetClicked.Length; i++)
            {
                // Preset volume from its position: i = 0 gives 5 ml and i = 4 gives 25 ml, which
                // also fills the {0} in presetPath.
                var ml = (i + 1) * 5;
                var preset = new CustomSwitchButton
                {
                    CheckedText = ml + " ml",
                    UncheckedText = ml + " ml",
                    CheckedTextColor = Color.White,
                    UncheckedTextColor = Color.White,
                    FontSize = 12
                };
                // The switch flips its bound flag before Clicked runs, so the handler sees the new value.
                preset.SetBinding(CustomSwitchButton.CheckedProperty, string.Format(presetPath, ml));
                // The i-th handler is paired with the (i + 1) * 5 ml switch, which is why callers
                // pass handlers in ascending order.
                preset.Clicked += presetClicked[i];
                grid.Children.Add(preset, i, 1);
            }

            // A numeric keyboard does not stop every non-integer input, such as a decimal point;
            // the TextChanged handler rejects those.
            var cantidadEntry = new Entry { Keyboard = Keyboard.Numeric, Placeholder = "ml" };
            cantidadEntry.SetBinding(Entry.TextProperty, cantidadPath);
            cantidadEntry.TextChanged += cantidadChanged;
            // The box goes in the column after the last preset: column 5 when there are five.
            grid.Children.Add(cantidadEntry, presetClicked.Length, 1);
            return grid;
        }
    }
}
