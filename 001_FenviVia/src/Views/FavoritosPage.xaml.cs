/*
 * Favorites page that hides its navigation bar, binds to a new FavoritosViewModel, and, when a
 * list row is tapped, pushes a SesionPage for that session's IdSesion.
 */
using System;
using System.Linq;
using FenviVia.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenviVia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FavoritosPage : ContentPage
    {
        private FavoritosViewModel _vm;
        public FavoritosPage()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            _vm = new FavoritosViewModel();
            BindingContext = _vm;
        }

        private async void ListView_OnItemTapped(object sender, ItemTappedEventArgs e)
        {
            // Reads the ListView's SelectedItem rather than e.Item, and does nothing unless it is
            // a SesionDetail.
            if (sender is ListView listView && listView.SelectedItem is Entities.SesionDetail sesion)
            {
                // Skips the push if any SesionPage is already on the navigation or modal stack, so
                // rapid repeated taps don't stack duplicate pages.
                if (!Navigation.NavigationStack.Any(x => x.GetType() == typeof(SesionPage)) &&
                    !Navigation.ModalStack.Any(x => x.GetType() == typeof(SesionPage)))
                    await Navigation.PushAsync(new SesionPage(sesion.IdSesion));
            }
        }
    }
}
