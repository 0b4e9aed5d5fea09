using System;
using System.Threading.Tasks;
using FenviVia.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Linq;
using FenviVia.Entities;

namespace FenviVia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DiagnosticoPage : ContentPage
    {
        private TratamientoPage view;
        private DiagnosticoViewModel _vm;
        public DiagnosticoPage(long idPaciente, long idEvento)
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();

            _vm = new DiagnosticoViewModel(idPaciente, idEvento);
            // The handler is attached before BindingContext is set, so notifications raised while
            // bindings are applied are still caught.
            _vm.PropertyChanged += _vm_PropertyChanged;
            BindingContext = _vm;
        }

        private void _vm_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Property names are compared as plain strings, so they must match exactly what the
            // view model raises.
            if (e.PropertyName == "RecargaTratamientos")
            {
                ActualizarTratamientosViewModel();
            }

            if (e.PropertyName == "Close")
            {
                // A "Close" notification from the view model removes this page from the navigation
                // stack.
                this.Navigation.PopAsync();
            }
        }

        private async void OpenTratamiento(string area)
        {
            // Areas are matched by exact string, so the literal must equal the stored Area text,
            // accents included: "muñeca izquierda" needs the ñ.
            var tratamientos = _vm.Tratamientos.Where(x => x.Area.Area == area).ToList();
            foreach (var t in tratamientos)
            {
                // An entry counts as dosed when any of the five amounts is above zero. Zero or
                // negative amounts in every field leave it undosed.
                var habilitada = (t.Lidoca1Bicarb > 0 || t.Dextrose5 > 0 || t.Dextrose15 > 0 || t.Dextrose25 > 0 || t.Prp > 0);
                // The flag is only ever raised here, never cleared, so an entry already marked
                // selected stays selected even with no doses.
                if (habilitada)
                {
                    t.Area.Seleccionado = true;
                }
            }
            // The entry page receives the filtered list built above, along with the area name that
            // ActualizarTratamientosView later uses to pick the marker.
            view = new TratamientoPage(tratamientos, area, _vm.Paciente.Nombre, _vm.IdEvento);
            view.OnClose += View_OnClose;
            await this.Navigation.PushAsync(view);
        }

        private void View_OnClose(object sender, EventArgs e)
        {
            // The handler is detached before popping so the page being closed no longer holds a
            // reference to this one. The view field is overwritten on the next tap.
            view.OnClose -= View_OnClose;
            ActualizarTratamientosView();
            Navigation.PopAsync();
        }

        private void ActualizarTratamientosViewModel()
        {
            // Markers are only ever set to true here, never cleared, so a marker ticked earlier
            // stays ticked after a reload.
            foreach (var tratamiento in _vm.Tratamientos)
            {
                // Same dosed test as in OpenTratamiento. Keep the two in step, or the marker and
                // the entry page will disagree.
                var habilitada = (tratamiento.Lidoca1Bicarb > 0 || tratamiento.Dextrose5 > 0 || tratamiento.Dextrose15 > 0 || tratamiento.Dextrose25 > 0 || tratamiento.Prp > 0);
                if ((tratamiento.Area.Area == "cuello") && habilitada)
                {
                    PuntoCuello.Checked = true;
                }
                if ((tratamiento.Area.Area == "hombro izquierdo") && habilitada)
                {
                    PuntoHombroIzquierdo.Checked = true;
                }
                if ((tratamiento.Area.Area == "hombro derecho") && habilitada)
                {
                    PuntoHombroDerecho.Checked = true;
                }
                if ((tratamiento.Area.Area == "codo izquierdo") && habilitada)
                {
                    PuntoCodoIzquierdo.Checked = true;
                }
                if ((tratamiento.Area.Area == "codo derecho") && habilitada)
                {
                    PuntoCodoDerecho.Checked = true;
                }
                if ((tratamiento.Area.Area == "muñeca izquierda") && habilitada)
                {
                    PuntoMunecaIzquierda.Checked = true;
                }
                if ((tratamiento.Area.Area == "muñeca derecha") && habilitada)
                {
                    PuntoMunecaDerecha.Checked = true;
                }
                if ((tratamiento.Area.Area == "torax") && habilitada)
                {
                    PuntoTorax.Checked = true;
                }
                if ((tratamiento.Area.Area == "lumbar") && habilitada)
                {
                    PuntoLumbar.Checked = true;
                }
                if ((tratamiento.Area.Area == "pelvis") && habilitada)
                {
                    PuntoPelvis.Checked = true;
                }
                if ((tratamiento.Area.Area == "cadera izquierda") && habilitada)
                {
                    PuntoCaderaIzquierda.Checked = true;
                }
                if ((tratamiento.Area.Area == "cadera derecha") && habilitada)
                {
                    PuntoCaderaDerecha.Checked = true;
                }
                if ((tratamiento.Area.Area == "rodilla izquierda") && habilitada)
                {
                    PuntoRodillaIzquierda.Checked = true;
                }
                if ((tratamiento.Area.Area == "rodilla derecha") && habilitada)
                {
                    PuntoRodillaDerecha.Checked = true;
                }
                if ((tratamiento.Area.Area == "tobillo izquierdo") && habilitada)
                {
                    PuntoTobilloIzquierdo.Checked = true;
                }
                if ((tratamiento.Area.Area == "tobillo derecho") && habilitada)
                {
                    PuntoTobilloDerecho.Checked = true;
                }
                if ((tratamiento.Area.Area == "pie izquierdo") && habilitada)
                {
                    PuntoPieIzquierdo.Checked = true;
                }
                if ((tratamiento.Area.Area == "pie derecho") && habilitada)
                {
                    PuntoPieDerecho.Checked = true;
                }
            }
        }

        private async void ActualizarTratamientosView()
        {
            // This stays false when the entry page returns no entries, which untick the area's
            // marker below.
            var algunSeleccionado = false;
            foreach (var tratamiento in view.Tratamientos)
            {
                // Entries are matched to the view model by IdAreaTratamiento, not by position, so
                // the entry page may reorder its list.
                var fTratamiento = _vm.Tratamientos.FirstOrDefault(x => x.IdAreaTratamiento == tratamiento.IdAreaTratamiento);
                // The entry page's selection flag decides the outcome: a selected entry has its
                // five doses and notes copied into the view model, and an unselected one has every
                // dose reset to 0.
                if (tratamiento.Area.Seleccionado)
                {
                    fTratamiento.Lidoca1Bicarb = tratamiento.Lidoca1Bicarb;
                    fTratamiento.Dextrose5 = tratamiento.Dextrose5;
                    fTratamiento.Dextrose15 = tratamiento.Dextrose15;
                    fTratamiento.Dextrose25 = tratamiento.Dextrose25;
                    fTratamiento.Prp = tratamiento.Prp;
                    fTratamiento.Observaciones = tratamiento.Observaciones;

                    algunSeleccionado = true;
                }
                else
                {
                    fTratamiento.Lidoca1Bicarb = 0;
                    fTratamiento.Dextrose5 = 0;
                    fTratamiento.Dextrose15 = 0;
                    fTratamiento.Dextrose25 = 0;
                    fTratamiento.Prp = 0;
                    // Notes are copied back even for an unselected area, while its doses are
                    // cleared.
                    fTratamiento.Observaciones = tratamiento.Observaciones;
                }
            }

            // The markers change one second after the doses are copied. Because View_OnClose does
            // not await this method, its PopAsync runs during this delay, before any marker is
            // touched.
            await Task.Delay(1000);

            // Unlike ActualizarTratamientosViewModel, this sets the marker to true or false, so an
            // area whose entries were all deselected loses its tick. An area with no branch here,
            // such as "cabeza", leaves every marker unchanged.
            if (view.Area == "cuello")
            {
                PuntoCuello.Checked = algunSeleccionado;
            }
            if (view.Area == "hombro izquierdo")
            {
                PuntoHombroIzquierdo.Checked = algunSeleccionado;
            }
            if (view.Area == "hombro derecho")
            {
                PuntoHombroDerecho.Checked = algunSeleccionado;
            }
            if (view.Area == "codo izquierdo")
            {
                PuntoCodoIzquierdo.Checked = algunSeleccionado;
            }
            if (view.Area == "codo derecho")
            {
                PuntoCodoDerecho.Checked = algunSeleccionado;
            }
            if (view.Area == "muñeca izquierda")
            {
                PuntoMunecaIzquierda.Checked = algunSeleccionado;
            }
            if (view.Area == "muñeca derecha")
            {
                PuntoMunecaDerecha.Checked = algunSeleccionado;
            }
            if (view.Area == "torax")
            {
                PuntoTorax.Checked = algunSeleccionado;
            }
            if (view.Area == "lumbar")
            {
                PuntoLumbar.Checked = algunSeleccionado;
            }
            if (view.Area == "pelvis")
            {
                PuntoPelvis.Checked = algunSeleccionado;
            }
            if (view.Area == "cadera izquierda")
            {
                PuntoCaderaIzquierda.Checked = algunSeleccionado;
            }
            if (view.Area == "cadera derecha")
            {
                PuntoCaderaDerecha.Checked = algunSeleccionado;
            }
            if (view.Area == "rodilla izquierda")
            {
                PuntoRodillaIzquierda.Checked = algunSeleccionado;
            }
            if (view.Area == "rodilla derecha")
            {
                PuntoRodillaDerecha.Checked = algunSeleccionado;
            }
            if (view.Area == "tobillo izquierdo")
            {
                PuntoTobilloIzquierdo.Checked = algunSeleccionado;
            }
            if (view.Area == "tobillo derecho")
            {
                PuntoTobilloDerecho.Checked = algunSeleccionado;
            }
            if (view.Area == "pie izquierdo")
            {
                PuntoPieIzquierdo.Checked = algunSeleccionado;
            }
            if (view.Area == "pie derecho")
            {
                PuntoPieDerecho.Checked = algunSeleccionado;
            }
        }

        private void Cabeza_OnClicked(object sender, EventArgs e)
        {
            // "cabeza" is looked up like any other area, though no marker is tied to it in the
            // update methods.
            OpenTratamiento("cabeza");
        }

        private void Cuello_OnClicked(object sender, EventArgs e)
        {
            OpenTratamiento("cuello");
        }

        private void HombroIzquierdo_OnClicked(object sender, EventArgs e)
        {
            OpenTratamiento("hombro izquierdo");
        }

        private void HombroDerecho_OnClicked(object sender, EventArgs e)
        {
            OpenTratamiento("hombro derecho");
        }
        private void CodoIzquierdo_OnClicked(object sender, EventArgs e)
        {
            OpenTratamiento("codo izquierdo");
        }
        private void CodoDerecho_OnClicked(object sender, EventArgs e)
        {
            OpenTratamiento("codo derecho");
        }
        private void MunecaIzquierda_OnClicked(object sender, EventArgs e)
        {
            OpenTratamiento("muñeca izquierda");
        }
        private void MunecaDerecha_OnClicked(object sender, EventArgs e)
        {
            OpenTratamiento("muñeca derecha");
        }
        private void Torax_OnClicked(object sender, EventArgs e)
        {
            OpenTratamiento("torax");
        }
        private void Lumbar_OnClicked(object sender, EventArgs e)
        {
            OpenTratamiento("lumbar");
        }
        private void Pelvis_OnClicked(object sender, EventArgs e)
        {
            OpenTratamiento("pelvis");
        }
        private void CaderaIzquierda_OnClicked(object sender, EventArgs e)
        {
            OpenTratamiento("cadera izquierda");
        }
        private void CaderaDerecha_OnClicked(object sender, EventArgs e)
        {
            OpenTratamiento("cadera derecha");
        }
        private void RodillaIzquierda_OnClicked(object sender, EventArgs e)
        {
            OpenTratamiento("rodilla izquierda");
        }
        private void RodillaDerecha_OnClicked(object sender, EventArgs e)
        {
            OpenTratamiento("rodilla derecha");
        }
        private void TobilloIzquierdo_OnClicked(object sender, EventArgs e)
        {
            OpenTratamiento("tobillo izquierdo");
        }
        private void TobilloDerecho_OnClicked(object sender, EventArgs e)
        {
            OpenTratamiento("tobillo derecho");
        }
        private void PieIzquierdo_OnClicked(object sender, EventArgs e)
        {
            OpenTratamiento("pie izquierdo");
        }
        private void PieDerecho_OnClicked(object sender, EventArgs e)
        {
            OpenTratamiento("pie derecho");
        }


        private void RoundedButton_OnClicked(object sender, EventArgs e)
        {
            // Both the navigation and modal stacks are checked by exact runtime type, so repeated
            // taps never push a second questionnaire page. A subclass of PreguntasSocioPage would
            // not count as already open.
            if (this.Navigation.NavigationStack.All(x => x.GetType() != typeof(PreguntasSocioPage)) &&
                this.Navigation.ModalStack.All(x => x.GetType() != typeof(PreguntasSocioPage)))
            {
                Navigation.PushAsync(new PreguntasSocioPage(Settings.IdOrganizacionActual, _vm.Paciente.IdUsuario));
            }
        }

        private void BtnCuestionario_OnClicked(object sender, EventArgs e)
        {
            // The same duplicate guard as the questionnaire button, applied to the follow-up page.
            if (this.Navigation.NavigationStack.All(x => x.GetType() != typeof(SeguimientosOrganizacion)) &&
                this.Navigation.ModalStack.All(x => x.GetType() != typeof(SeguimientosOrganizacion)))
            {
                Navigation.PushAsync(new SeguimientosOrganizacion(Settings.IdOrganizacionActual, _vm.Paciente.IdUsuario));
            }
        }
    }
}
