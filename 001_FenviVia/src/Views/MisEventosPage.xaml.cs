/*
 * Lists the user's events through a newly created view model set as the page's binding context,
 * with the navigation bar hidden. Tapping a row opens a venue page for that row's venue and event
 * name.
 */
using FenviVia.Entities;
using FenviVia.ViewModel;

using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenviVia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MisEventosPage : ContentPage
    {
        private MisEventosViewModel _vm;

        public MisEventosPage()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();

            _vm = new MisEventosViewModel();
            BindingContext = _vm;
        }

        private async void ListView_OnItemTapped(object sender, ItemTappedEventArgs e)
        {
            // Uses the list's SelectedItem rather than the tapped item; a selection that is not a
            // SedeDetail gives null, and nothing happens.
            var sede = (sender as ListView).SelectedItem as SedeDetail;

            if (sede != null)
            {
                var prevPage = Navigation.NavigationStack.Any(x => x.GetType() == typeof(SedePage));

                var prevModalPage = Navigation.ModalStack.Any(x => x.GetType() == typeof(SedePage));

                // Skips the push when a SedePage already sits on the navigation or modal stack.
                if (!prevPage && !prevModalPage)
                {
                    await Navigation.PushAsync(new SedePage(sede.IdSede, sede.NombreEvento));
                }
            }
        }
    }
}
