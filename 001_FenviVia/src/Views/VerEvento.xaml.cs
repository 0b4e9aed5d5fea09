/*
 * Shows an event through an EventoViewModel and, when one of its sedes is selected, pushes a
 * SedePage titled with the event's name. The RecargaSedes handler matches the property name but
 * takes no action.
 */
using FenviVia.DataAccess;
using FenviVia.Entities;
using FenviVia.ViewModel;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenviVia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VerEvento : ContentPage
    {
        private readonly EventoViewModel _vm;

        public VerEvento(long idEvento, string nombreEvento)
        {
            InitializeComponent();

            Title = nombreEvento;

            _vm = new EventoViewModel(idEvento);
            BindingContext = _vm;
            _vm.PropertyChanged += _vm_PropertyChanged;
        }

        private void _vm_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(_vm.RecargaSedes))
            {
            }
        }

        private async void LBSedesOnSelected(object sender, SelectedItemChangedEventArgs e)
        {
            var sede = (e.SelectedItem as Sedes);
            // Clearing the selection after navigation raises this event again with a negative
            // index, and returning here keeps that from navigating a second time.
            if (e.SelectedItemIndex < 0)
                return;

            // SedePage shows the event's name as its title.
            await Navigation.PushAsync(new SedePage(sede.IdSede, _vm.Evento.Nombre));

            ((ListView)sender).SelectedItem = null;
        }

    }
}
