/*
 * Shows the user's session list with the navigation bar hidden, bound to its own view model, and
 * opens the tapped session unless a session page is already on the navigation or modal stack.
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
    public partial class MisSesionesPage : ContentPage
    {
        MisSesionesViewModel _vm;
        public MisSesionesPage()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            _vm = new MisSesionesViewModel();
            this.BindingContext = _vm;
        }

        private async void ListView_OnItemTapped(object sender, ItemTappedEventArgs e)
        {
            // Reads the list's selected item and does nothing if it is not a SesionDetail.
            var item = ((ListView)sender).SelectedItem as SesionDetail;
            if (item != null)
            {
                // Repeated taps cannot push a second SesionPage.
                if (!Navigation.NavigationStack.Any(x => x.GetType() == typeof(SesionPage)) && !Navigation.ModalStack.Any(x => x.GetType() == typeof(SesionPage)))
                    await Navigation.PushAsync(new SesionPage(item.IdSesion));
            }
        }


    }
}
