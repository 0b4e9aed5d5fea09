/*
 * Shows a bound list of events and the current organization's name, rereading both each time the
 * page appears. Tapping the name pushes OrganizacionesMedicoPage; tapping an event opens its
 * EventoPage.
 */
using System;
using System.Linq;
using FenviVia.Entities;
using FenviVia.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenviVia.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class EventListClientePage : ContentPage
	{
		EventosListViewModel _vm;
		
		public event EventHandler GoHome;
		
		public EventListClientePage()
		{
			NavigationPage.SetHasNavigationBar(this,false);
			InitializeComponent();
			_vm = new EventosListViewModel();
			BindingContext = _vm;

		    LabelOrganizacion.Text = Settings.NombreOrganizacionActual;
		    var tapGestureRecognizer = new TapGestureRecognizer();

		    tapGestureRecognizer.Tapped += (s, a) =>
		    {
		        Navigation.PushAsync(new OrganizacionesMedicoPage() );
		    };

		    LabelOrganizacion.GestureRecognizers.Add(tapGestureRecognizer);
		}

        protected override void OnAppearing()
        {
	        LabelOrganizacion.Text = Settings.NombreOrganizacionActual;
            // Searching on every appearance, not just at construction, refreshes the list after
            // returning from another page.
            _vm.Buscar();
            base.OnAppearing();
        }

        private async void ListView_OnItemTapped(object sender, ItemTappedEventArgs e)
        {
	        var evento = e.Item as Eventos;
	        // Checking both the navigation and modal stacks stops rapid repeated taps from pushing
	        // a second EventoPage.
	        if(!Navigation.NavigationStack.Any(x => x.GetType() == typeof(EventoPage)) && !Navigation.ModalStack.Any(x => x.GetType() == typeof(EventoPage)))
		        await Navigation.PushAsync(new EventoPage(evento.IdEvento));
        }

        protected virtual void OnGoHome()
		{
			// Copying to a local first means a handler removed after the check cannot cause a null
			// invocation.
			var handler = GoHome;
			handler?.Invoke(this, EventArgs.Empty);
		}
	}
}
