/*
 * Hosts the rating view model for one event id: the page binds to it and pops itself off the
 * navigation stack once the view model's Close turns true.
 */
using FenviVia.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenviVia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CalificarEventoPage : ContentPage
    {
        private readonly CalificarEventoViewModel _vm;

        public CalificarEventoPage(long idEvento)
        {
            InitializeComponent();
            _vm = new CalificarEventoViewModel(idEvento);
            // Subscribed before BindingContext is set; a Close notice while Close is false leaves
            // the page open.
            _vm.PropertyChanged += async (sender, e) =>
            {
                // The rating was stored: the page closes.
                if (e.PropertyName == nameof(_vm.Close) && _vm.Close)
                    await Navigation.PopAsync();
            };
            BindingContext = _vm;
        }
    }
}
