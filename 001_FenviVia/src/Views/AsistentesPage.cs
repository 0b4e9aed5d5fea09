using FenviVia.Entities;
using FenviVia.Helpers;
using Xamarin.Forms;

namespace FenviVia.Views
{
    using Xamarin.Forms;
    using ViewModel;

    public partial class AsistentesPage : ContentPage
    {

    }
}
