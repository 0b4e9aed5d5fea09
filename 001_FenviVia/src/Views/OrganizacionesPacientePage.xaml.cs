/*
 * Shows a list bound to an OrganizacionesPacienteViewModel, with the navigation bar hidden, and
 * reloads it through Buscar each time the page appears. Tapping an Organizacion pushes a
 * PreguntasSocioPage for its IdOrganizacion. A context MenuItem passes its CommandParameter,
 * parsed as an int, to Eliminar.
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
    public partial class OrganizacionesPacientePage : ContentPage
    {
        /// <summary>
        /// Created once in the constructor and set as BindingContext, so Buscar and Eliminar act on
        /// the same object the view binds to.
        /// </summary>
        private OrganizacionesPacienteViewModel _vm;

        public OrganizacionesPacientePage()
        {
            #region property
            NavigationPage.SetHasNavigationBar(this, false);
            #endregion

            InitializeComponent();

            _vm = new OrganizacionesPacienteViewModel();
            BindingContext = _vm;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Runs on every appearance, including a return from the pushed PreguntasSocioPage, so
            // the list reloads then.
            _vm.Buscar();
        }

        private void ListView_OnItemTapped(object sender, ItemTappedEventArgs e)
        {
            Organizacion item = e.Item as Organizacion;
            if (item != null)
            {
                // Opens the questionnaire only when no PreguntasSocioPage is on the navigation or modal
                // stack.
                if (Navigation.NavigationStack.All(x => x.GetType() != typeof(PreguntasSocioPage)) &&
                    Navigation.ModalStack.All(x => x.GetType() != typeof(PreguntasSocioPage)))
                {
                    Navigation.PushAsync(new PreguntasSocioPage(item.IdOrganizacion, 0L));
                }
            }
        }

        private void MenuItem_OnClicked(object sender, EventArgs e)
        {
            var mi = sender as MenuItem;
            if (mi != null)
            {
                int id = 0;
                // A parameter that is not an integer string, such as "abc", makes TryParse return
                // false, so Eliminar is not called.
                if (int.TryParse(mi.CommandParameter.ToString(), out id))
                {
                    _vm.Eliminar(id);
                }
            }
        }
    }
}
