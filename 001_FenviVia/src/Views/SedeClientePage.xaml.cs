using FenviVia.Entities;
using FenviVia.ViewModel;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenviVia.Views
{
    /// <summary>
    /// The SedeClientePage class.
    /// </summary>
    /// <seealso cref="Xamarin.Forms.ContentPage" />
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SedeClientePage : ContentPage
    {
        /// <summary>
        /// Also serves as BindingContext, including the list header, which binds to this view
        /// model.
        /// </summary>
        private SedeViewModel _vm;

        /// <summary>
        /// Initializes a new instance of the <see cref="SedeClientePage"/> class.
        /// </summary>
        /// <param name="idSede">The identifier sede.</param>
        /// <param name="nombreEvento">The nombre evento.</param>
        public SedeClientePage(long idSede, string nombreEvento)
        {
            // Hides the platform navigation bar; this page draws its own MainLabelNavigation
            // header.
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            _vm = new SedeViewModel(idSede);
            BindingContext = _vm;
        }

        /// <summary>
        /// Invoked whenever an item within the ListView has been tapped.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e">Event args</param>
        void ListView_OnItemTapped(System.Object sender, Xamarin.Forms.ItemTappedEventArgs e)
        {
            // Only Paciente items navigate; any other tapped item is ignored.
            var item = e.Item as Paciente;
            if (item != null)
            {
                // Skips the push while a DiagnosticoPage is already on the navigation or modal
                // stack, so repeated taps during the async push cannot open a second diagnosis
                // screen.
                if (Navigation.NavigationStack.All(x => x.GetType() != typeof(Views.DiagnosticoPage)) &&
                    Navigation.ModalStack.All(x => x.GetType() != typeof(Views.DiagnosticoPage)))
                {
                    Navigation.PushAsync(new Views.DiagnosticoPage(item.IdPaciente, _vm.Sede.IdEvento));
                }
            }
        }

        /// <summary>
        /// Invoked whenever the search button is clicked.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e">Event args</param>
        void GradientButtonSec_OnClicked(System.Object sender, System.EventArgs e)
        {
            // Searches with the text bound from the header Entry, so the query reflects what the
            // user typed before clicking.
            _vm.BuscarPacientes(_vm.StringBusqueda);
        }

    }
}
