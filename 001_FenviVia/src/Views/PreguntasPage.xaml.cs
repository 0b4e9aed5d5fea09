/*
 * Lists the questions of one organization and opens an options page for the tapped question; the
 * constructor binds a view model built from the organization id.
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
    public partial class PreguntasPage : ContentPage
    {
        private PreguntasViewModel _vm;

        public PreguntasPage(int idOrganizacion)
        {
            NavigationPage.SetHasNavigationBar(this, false);

            InitializeComponent();

            _vm = new PreguntasViewModel(idOrganizacion);

            BindingContext = _vm;
        }

        private async void ListView_OnItemTapped(object sender, ItemTappedEventArgs e)
        {
            var pregunta = ((ListView) sender).SelectedItem as Pregunta;

            // Checking both stacks means repeated taps push no second options page while one is
            // already open, normally or modally.
            if (!Navigation.NavigationStack.Any(x => x.GetType() == typeof(PreguntaOpcionesPage)) &&
                !Navigation.ModalStack.Any(x => x.GetType() == typeof(PreguntaOpcionesPage)))
                await Navigation.PushAsync(new PreguntaOpcionesPage(pregunta.IdPregunta, pregunta.Nombre, pregunta.Multiple));
        }
    }
}
