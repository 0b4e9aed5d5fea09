/*
 * Shows one event's detail page, bound to an EventoViewModel built from the event id, and reacts
 * to its property changes. Picking a sede pushes a sede page chosen by Settings.TipoPersona, and a
 * sede reload resizes the list.
 */
using System;
using FenviVia.Entities;
using FenviVia.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenviVia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EventoPage
    {
        private EventoViewModel _vm;

        public EventoPage(long idEvento)
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            _vm = new EventoViewModel(idEvento);
            // Navigation and list resizing happen only in this handler, so it must stay attached.
            _vm.PropertyChanged += VmOnPropertyChanged;
            BindingContext = _vm;
        }

        private async void VmOnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "SedeSeleccionada")
            {
                if (_vm.SedeSeleccionada != null)
                {
                    if (Settings.TipoPersona == "medico")
                    {
                        await Navigation.PushAsync(new SedeClientePage(_vm.SedeSeleccionada.IdSede, _vm.Evento.Nombre));
                    }
                    else
                    {
                        await Navigation.PushAsync(new SedePage(_vm.SedeSeleccionada.IdSede, _vm.Evento.Nombre));
                        // Clearing the selection raises PropertyChanged again, and the null check
                        // above keeps that second call from navigating.
                        _vm.SedeSeleccionada = null;
                    }
                    
                    // Clearing the list's selection lets the same sede be tapped again.
                    LvSedes.SelectedItem = null;
                }
            }

            if (e.PropertyName == "RecargaSedes")
            {
                // Each sede gets 120 units, so 3 sedes give a height of 360.
                LvSedes.HeightRequest = _vm.Sedes.Count * 120;   
            }
        }

        private void CvImages_OnPositionSelected(object sender, SelectedPositionChangedEventArgs e)
        {
            
        }
    }
}
