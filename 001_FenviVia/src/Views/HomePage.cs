namespace FenviVia.Views
{
    using Xamarin.Forms;
    using FenviVia;
    using Entities;
    using Helpers;
    using ViewModel;

    public partial class HomePage

    {
    }
}
