/*
 * Page that creates its own view model, binds to it, and pops itself from navigation when that
 * view model reports a change named Close.
 */
using System.ComponentModel;
using FenviVia.ViewModel.HistorialClinico;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static FenviVia.Resources.AppResources;

namespace FenviVia.Views.HistorialClinico
{
[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class CartillaVacunasPage : ContentPage
{
    CartillaVacunasViewModel _vm;
    public CartillaVacunasPage()
    {
        InitializeComponent();

        _vm = new CartillaVacunasViewModel();
        _vm.PropertyChanged += _vm_PropertyChanged;
        BindingContext = _vm;
    }

    private void _vm_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        // Matching is by exact string, so the view model must raise the name Close; other names
        // are ignored.
        if (e.PropertyName == "Close")       
            Navigation.PopAsync();
    }
}
}
