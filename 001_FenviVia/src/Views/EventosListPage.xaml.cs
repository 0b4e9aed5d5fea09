/*
 * Shows the events list bound to its view model, hides the navigation bar, and opens the detail
 * page for whichever event is tapped.
 */
using System;
using System.Linq;
using FenviVia.Entities;
using FenviVia.Resources;
using FenviVia.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenviVia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EventosListPage : ContentPage
    {
        EventosListViewModel _vm;
        public EventosListPage()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            _vm = new EventosListViewModel();
            BindingContext = _vm;
        }

        private async void ListView_OnItemTapped(object sender, ItemTappedEventArgs e)
        {
            // The tapped event is read from the list's current selection, not from the event
            // arguments.
            Eventos Evento = (sender as ListView).SelectedItem as Eventos;

            // Opens the detail page only if none is already on the navigation or modal stack, so
            // repeated taps don't stack several copies.
            if (!Navigation.NavigationStack.Any(x => x.GetType() == typeof(EventoPage)) && !Navigation.ModalStack.Any(x => x.GetType() == typeof(EventoPage)))
                await Navigation.PushAsync(new EventoPage(Evento.IdEvento));
        }
    }
}
