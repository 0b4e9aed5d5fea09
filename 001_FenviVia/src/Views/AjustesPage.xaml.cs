/*
 * Code-behind for a compiled XAML page that only loads its markup, so all layout and bindings come
 * from the XAML.
 */
using FenviVia.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FenviVia.ViewModel;
using FenviVia.DataAccess;
using Plugin.DeviceInfo;
using Plugin.Settings;
using Plugin.VersionTracking;
using FenviVia.Entities;

namespace FenviVia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AjustesPage : ContentPage
    {
        public AjustesPage()
        {
            InitializeComponent();
        }
    }
}
