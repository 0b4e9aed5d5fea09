using FenviVia.Entities;
using FenviVia.Resources;
using FenviVia.ViewModel;
using GalaSoft.MvvmLight.Messaging;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenviVia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TratamientoPage : ContentPage
    {
        /// <summary>
        /// The view model holds all screen state. This page only turns control events into changes
        /// on it.
        /// </summary>
        TratamientoViewModel _vm;
        public List<Tratamiento> Tratamientos
        {
            get => _vm.Tratamientos;
        }
        /// <summary>
        /// Area is stored for the owner and is not used by this page.
        /// </summary>
        public string Area;
        /// <summary>
        /// Passed to the doctor search page when it is opened.
        /// </summary>
        public long IdEvento;
        public event EventHandler OnClose;
        /// <summary>
        /// Subscribe before NombrePaciente and Tratamientos are assigned, so changes raised by
        /// these assignments already reach _vm_PropertyChanged. Init is still called at the end, so
        /// the controls match the current treatment even if no change was raised.
        /// </summary>
        public TratamientoPage(List<Tratamiento> tratamientos, string area, string paciente, long idEvento)
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();

            _vm = new TratamientoViewModel(tratamientos);
            _vm.PropertyChanged += _vm_PropertyChanged;
            BindingContext = _vm;

            _vm.NombrePaciente = paciente;
            _vm.Tratamientos = tratamientos;
            Area = area;
            IdEvento = idEvento;

            Init();

        }

        /// <summary>
        /// When a different treatment is selected, the preset flags and free-text boxes are set
        /// again from its stored volumes. A change to Close is passed on through OnClose, so the
        /// owner learns the screen has closed without watching the view model itself.
        /// </summary>
        void _vm_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(_vm.Tratamiento))
            {
                Init();
            }

            if(e.PropertyName == nameof(_vm.Close))
            {
                OnClose?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Slider snapping step. With 1, the slider moves only through whole numbers.
        /// </summary>
        double StepValue = 1;
        /// <summary>
        /// Copies each stored volume of the current treatment into the controls. A value of 5, 10,
        /// 15, 20 or 25 switches on the matching preset. Any other value, including 0 or a negative
        /// number, is written as text into the free-entry box; for example, 12 becomes "12".
        /// Writing that text can raise the matching TextChanged handler, which clears the presets
        /// and stores the same number again, so the stored value is unchanged. Init only switches
        /// flags on; it never switches one off.
        /// </summary>
        void Init()
        {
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
        /// A preset click acts only when it leaves the flag on. Clicking to turn a preset off
        /// changes nothing, so the stored volume keeps its last value. Emptying the text box raises
        /// Lidocaml_TextChanged, which ignores blank text, so the preset volume is not overwritten.
        /// </summary>
        private void Lidoca5ml_OnClicked(object sender, EventArgs e)
        {
            if (_vm.Lidoca5ml)
            {
                _vm.Lidoca10ml = false;
                _vm.Lidoca15ml = false;
                _vm.Lidoca20ml = false;
                _vm.Lidoca25ml = false;
                _vm.Lidocaml = string.Empty;

                // This is set last, after the other presets and the text box have been cleared, so
                // the text handler cannot replace it with a typed value.
                _vm.Tratamiento.Lidoca1Bicarb = 5;
            }
        }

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
        /// Blank or whitespace text is ignored, so clearing the box, whether done by the user or by
        /// a preset click, leaves the stored volume as it was.
        /// </summary>
        private void Lidocaml_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!string.IsNullOrWhiteSpace(_vm.Lidocaml))
            {
                // The presets are cleared before the text is parsed. If the input is rejected, no
                // preset stays selected, but the stored volume keeps its previous value.
                _vm.Lidoca5ml = false;
                _vm.Lidoca10ml = false;
                _vm.Lidoca15ml = false;
                _vm.Lidoca20ml = false;
                _vm.Lidoca25ml = false;

                int result = 0;
                // int.TryParse accepts only whole numbers within the int range, with an optional
                // sign. "7.5", "abc" and "99999999999" are rejected, while "-5" is accepted and
                // stored.
                if (!int.TryParse(_vm.Lidocaml, out result))
                {
                    // DisplayAlert is not awaited, so the box is cleared while the alert is still
                    // showing. Clearing it calls this handler again, which returns at once on the
                    // empty text.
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
        /// Dextrose 5 presets follow the same rules as the lidocaine ones: the click acts only when
        /// it turns the flag on, and the stored value is written after the other choices are
        /// cleared.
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
        /// Same rules as Lidocaml_TextChanged: blank text is ignored, only whole int values are
        /// stored, and invalid text is cleared, which calls this handler again with empty text.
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
        /// Dextrose 15 presets work the same way as the lidocaine ones.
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
        /// Same rules as Lidocaml_TextChanged for the Dextrose 15 free-entry box.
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
        /// Dextrose 25 presets work the same way as the lidocaine ones.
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
        /// Same rules as Lidocaml_TextChanged for the Dextrose 25 free-entry box.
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
        /// PRP presets work the same way as the lidocaine ones.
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
        /// Same rules as Lidocaml_TextChanged for the PRP free-entry box.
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
        /// Snaps the slider to the nearest multiple of StepValue. With a step of 1, 3.6 becomes 4.
        /// Setting Value raises this event again, but the new value is already a multiple of the
        /// step, so the second pass sets the same value.
        /// </summary>
        void Slider_OnValueChanged(object sender, ValueChangedEventArgs e)
        {
            // Math.Round rounds halves to even by default, so 2.5 snaps to 2 and 3.5 snaps to 4.
            var newStep = Math.Round(e.NewValue / StepValue);
            var obj = sender as Slider;
            obj.Value = newStep * StepValue;
        }

        /// <summary>
        /// Subscribing happens before the search page is pushed, so its reply cannot arrive before
        /// anyone is listening. The null source means a message from any BusquedaMedicosPage is
        /// accepted.
        /// </summary>
        void TapGestureRecognizer_OnTapped(object sender, System.EventArgs e)
        {
            MessagingCenter.Subscribe<BusquedaMedicosPage, Medico>(this, "BuscarMedico", (page, medico) =>
            {

                // Unsubscribing on the first message means one pick is applied once. Later
                // messages are ignored until the next tap subscribes again.
                MessagingCenter.Unsubscribe<BusquedaMedicosPage, Medico>(this, "BuscarMedico");

                // A null doctor, such as a search closed without a choice, leaves the recorded
                // doctor unchanged.
                if (medico != null)
                {
                    _vm.Tratamiento.IdMedico = medico.IdMedico;
                    // The chosen doctor's name is stored along with the id.
                    _vm.Tratamiento.MedicoOtro = medico.Nombre;
                }

            }, null);

            Navigation.PushModalAsync(new BusquedaMedicosPage(IdEvento));
        }
    }
}
