/*
 * Edits one set of treatment values and copies them onto a list of Tratamiento records, one per
 * area. The constructor seeds the editable Tratamiento from the first selected area, or from the
 * first record when none is selected. AceptarCommand requires MedicoOtro, then writes to every
 * record. Selected areas get the full edited set; the others get zero amounts and pain but share
 * the notes, diagnosis, level, nerve block and doctor. Both commands notify the page by raising
 * the name Close, without setting the Close property. The Lidoca, Dextose, Dextrose and Prp flags
 * and ml strings are notifying properties that nothing in this class reads.
 */
using FenviVia.Entities;
using FenviVia.Resources;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace FenviVia.ViewModel
{
    public class TratamientoViewModel : VellaroViewModelBase
    {
        /// <summary>
        /// The name the page listens for; it is raised when the page should react.
        /// </summary>
        public bool Close { get; set; }

        /// <summary>
        /// The caller's own list. AceptarCommand changes its items in place, so the caller sees the
        /// edits through its references.
        /// </summary>
        List<Tratamiento> _tratamientos;
        /// <summary>
        /// Working copy edited by the page. It is separate from every list item, so edits stay
        /// local until AceptarCommand copies them out.
        /// </summary>
        Tratamiento _tratamiento;

        /// <summary>
        /// One flag per quantity for each product plus a text field; nothing in this class assigns
        /// or reads these.
        /// </summary>
        bool _lidoca5ml;
        bool _lidoca10ml;
        bool _lidoca15ml;
        bool _lidoca20ml;
        bool _lidoca25ml;
        string _lidocaml;

        bool _dextose5_5ml;
        bool _dextose5_10ml;
        bool _dextose5_15ml;
        bool _dextose5_20ml;
        bool _dextose5_25ml;
        string _dextose5_ml;

        bool _dextrose15_5ml;
        bool _dextrose15_10ml;
        bool _dextrose15_15ml;
        bool _dextrose15_20ml;
        bool _dextrose15_25ml;
        string _dextrose15_ml;

        bool _dextrose25_5ml;
        bool _dextrose25_10ml;
        bool _dextrose25_15ml;
        bool _dextrose25_20ml;
        bool _dextrose25_25ml;
        string _dextrose25_ml;

        bool _prp_5ml;
        bool _prp_10ml;
        bool _prp_15ml;
        bool _prp_20ml;
        bool _prp_25ml;
        string _prp_ml;

        string _nombrePaciente;

        public bool Lidoca5ml { get => _lidoca5ml; set { _lidoca5ml = value; RaisePropertyChanged(nameof(Lidoca5ml)); } }
        public bool Lidoca10ml { get => _lidoca10ml; set { _lidoca10ml = value; RaisePropertyChanged(nameof(Lidoca10ml)); } }
        public bool Lidoca15ml { get => _lidoca15ml; set { _lidoca15ml = value; RaisePropertyChanged(nameof(Lidoca15ml)); } }
        public bool Lidoca20ml { get => _lidoca20ml; set { _lidoca20ml = value; RaisePropertyChanged(nameof(Lidoca20ml)); } }
        public bool Lidoca25ml { get => _lidoca25ml; set { _lidoca25ml = value; RaisePropertyChanged(nameof(Lidoca25ml)); } }
        public string Lidocaml { get => _lidocaml; set { _lidocaml = value; RaisePropertyChanged(nameof(Lidocaml)); } }

        public bool Dextose5_5ml { get => _dextose5_5ml; set { _dextose5_5ml = value; RaisePropertyChanged(nameof(Dextose5_5ml)); } }
        public bool Dextose5_10ml { get => _dextose5_10ml; set { _dextose5_10ml = value; RaisePropertyChanged(nameof(Dextose5_10ml)); } }
        public bool Dextose5_15ml { get => _dextose5_15ml; set { _dextose5_15ml = value; RaisePropertyChanged(nameof(Dextose5_15ml)); } }
        public bool Dextose5_20ml { get => _dextose5_20ml; set { _dextose5_20ml = value; RaisePropertyChanged(nameof(Dextose5_20ml)); } }
        public bool Dextose5_25ml { get => _dextose5_25ml; set { _dextose5_25ml = value; RaisePropertyChanged(nameof(Dextose5_25ml)); } }
        public string Dextose5_ml { get => _dextose5_ml; set { _dextose5_ml = value; RaisePropertyChanged(nameof(Dextose5_ml)); } }

        public bool Dextrose15_5ml { get => _dextrose15_5ml; set { _dextrose15_5ml = value; RaisePropertyChanged(nameof(Dextrose15_5ml)); } }
        public bool Dextrose15_10ml { get => _dextrose15_10ml; set { _dextrose15_10ml = value; RaisePropertyChanged(nameof(Dextrose15_10ml)); } }
        public bool Dextrose15_15ml { get => _dextrose15_15ml; set { _dextrose15_15ml = value; RaisePropertyChanged(nameof(Dextrose15_15ml)); } }
        public bool Dextrose15_20ml { get => _dextrose15_20ml; set { _dextrose15_20ml = value; RaisePropertyChanged(nameof(Dextrose15_20ml)); } }
        public bool Dextrose15_25ml { get => _dextrose15_25ml; set { _dextrose15_25ml = value; RaisePropertyChanged(nameof(Dextrose15_25ml)); } }
        public string Dextrose15_ml { get => _dextrose15_ml; set { _dextrose15_ml = value; RaisePropertyChanged(nameof(Dextrose15_ml)); } }

        public bool Dextrose25_5ml { get => _dextrose25_5ml; set { _dextrose25_5ml = value; RaisePropertyChanged(nameof(Dextrose25_5ml)); } }
        public bool Dextrose25_10ml { get => _dextrose25_10ml; set { _dextrose25_10ml = value; RaisePropertyChanged(nameof(Dextrose25_10ml)); } }
        public bool Dextrose25_15ml { get => _dextrose25_15ml; set { _dextrose25_15ml = value; RaisePropertyChanged(nameof(Dextrose25_15ml)); } }
        public bool Dextrose25_20ml { get => _dextrose25_20ml; set { _dextrose25_20ml = value; RaisePropertyChanged(nameof(Dextrose25_20ml)); } }
        public bool Dextrose25_25ml { get => _dextrose25_25ml; set { _dextrose25_25ml = value; RaisePropertyChanged(nameof(Dextrose25_25ml)); } }
        public string Dextrose25_ml { get => _dextrose25_ml; set { _dextrose25_ml = value; RaisePropertyChanged(nameof(Dextrose25_ml)); } }

        public bool Prp_5ml { get => _prp_5ml; set { _prp_5ml = value; RaisePropertyChanged(nameof(Prp_5ml)); } }
        public bool Prp_10ml { get => _prp_10ml; set { _prp_10ml = value; RaisePropertyChanged(nameof(Prp_10ml)); } }
        public bool Prp_15ml { get => _prp_15ml; set { _prp_15ml = value; RaisePropertyChanged(nameof(Prp_15ml)); } }
        public bool Prp_20ml { get => _prp_20ml; set { _prp_20ml = value; RaisePropertyChanged(nameof(Prp_20ml)); } }
        public bool Prp_25ml { get => _prp_25ml; set { _prp_25ml = value; RaisePropertyChanged(nameof(Prp_25ml)); } }
        public string Prp_ml { get => _prp_ml; set { _prp_ml = value; RaisePropertyChanged(nameof(Prp_ml)); } }

        public Tratamiento Tratamiento { get => _tratamiento; set { _tratamiento = value; RaisePropertyChanged(nameof(Tratamiento)); } }
        public List<Tratamiento> Tratamientos { get => _tratamientos; set { _tratamientos = value; RaisePropertyChanged(nameof(Tratamientos)); } }
        public string NombrePaciente { get => _nombrePaciente; set { _nombrePaciente = value; RaisePropertyChanged(nameof(NombrePaciente)); } }

        /// <summary>
        /// Needs a non-empty list. An empty one makes primerArea null and the initializer below
        /// throws. Area is read on each item until a selected one is found.
        /// </summary>
        public TratamientoViewModel(List<Tratamiento> tratamientos)
        {
            Tratamientos = tratamientos;

            // For example, areas [A, B selected, C selected] seed from B; with no area selected
            // they seed from A.
            Tratamiento primerArea = Tratamientos.Any(x => x.Area.Seleccionado) ? Tratamientos.FirstOrDefault(x => x.Area.Seleccionado) : Tratamientos.FirstOrDefault();
                              

            // Field values are copied, not the object, so primerArea is untouched until
            // AceptarCommand. Area is not copied.
            Tratamiento = new Tratamiento
            {
                Lidoca1Bicarb = primerArea.Lidoca1Bicarb,
                Dextrose5 = primerArea.Dextrose5,
                Dextrose15 = primerArea.Dextrose15,
                Dextrose25 = primerArea.Dextrose25,
                Prp = primerArea.Prp,
                Observaciones = primerArea.Observaciones,
                Dolor = primerArea.Dolor,
                Diagnostico = primerArea.Diagnostico,
                NivelElegible = primerArea.NivelElegible,
                IdMedico = primerArea.IdMedico,
                MedicoOtro = primerArea.MedicoOtro,
                BloqueNervio = primerArea.BloqueNervio
            };
        }

        /// <summary>
        /// A new command object is built each time this property is read.
        /// </summary>
        public RelayCommand AceptarCommand => new RelayCommand(async () =>
        {
            // Only MedicoOtro is checked, so it must have text even when IdMedico is set.
            if(String.IsNullOrWhiteSpace(Tratamiento.MedicoOtro))
            {
                await Application.Current.MainPage.DisplayAlert("Error", AppResources.SeleccionarMedico, "Ok");
                return;
            }

            foreach (Tratamiento t in Tratamientos)
            {

                // For example, with two areas and one selected, the selected record gets the
                // edited amounts and pain while the other gets zeros, and both share the same
                // diagnosis and doctor.
                if (t.Area.Seleccionado)
                {
                    t.Lidoca1Bicarb = Tratamiento.Lidoca1Bicarb;
                    t.Dextrose5 = Tratamiento.Dextrose5;
                    t.Dextrose15 = Tratamiento.Dextrose15;
                    t.Dextrose25 = Tratamiento.Dextrose25;
                    t.Prp = Tratamiento.Prp;
                    t.Observaciones = Tratamiento.Observaciones;
                    t.Dolor = Tratamiento.Dolor;
                    t.Diagnostico = Tratamiento.Diagnostico;
                    t.NivelElegible = Tratamiento.NivelElegible;
                    t.BloqueNervio = Tratamiento.BloqueNervio;
                    t.IdMedico = Tratamiento.IdMedico;
                    t.MedicoOtro = Tratamiento.MedicoOtro;
                }
                else
                {
                    // Unselected areas get no doses: the five amounts and Dolor become 0, while
                    // the shared fields still follow the edited values.
                    t.Lidoca1Bicarb = 0;
                    t.Dextrose5 = 0;
                    t.Dextrose15 = 0;
                    t.Dextrose25 = 0;
                    t.Prp = 0;
                    t.Observaciones = Tratamiento.Observaciones;
                    t.Dolor = 0;
                    t.Diagnostico = Tratamiento.Diagnostico;
                    t.NivelElegible = Tratamiento.NivelElegible;
                    t.BloqueNervio = Tratamiento.BloqueNervio;
                    t.IdMedico = Tratamiento.IdMedico;
                    t.MedicoOtro = Tratamiento.MedicoOtro;
                }
            }
            // The view closes when it sees this property name raised.
            RaisePropertyChanged("Close");
        });

        /// <summary>
        /// Asks for confirmation. On yes it raises Close without touching Tratamientos, so the
        /// working edits are dropped and the list keeps its earlier values.
        /// </summary>
        public RelayCommand CancelarCommand => new RelayCommand(async () =>
        {
            bool answer = await Application.Current.MainPage.DisplayAlert(AppResources.Pregunta, AppResources.ConfirmarSalir, AppResources.Si, "No");
            if (answer)
            {
                RaisePropertyChanged("Close");
            }
        });
    }
}
