/*
 * Shows a list bound to a new SeguimientosViewModel, with the navigation bar hidden, and pushes a
 * SeguimientoPage for each tapped ChartEntry.
 */
using FenviVia.Entities;
using FenviVia.ViewModel;
using FenviVia.Views.Shared;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenviVia.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SeguimientosPage : ContentPage
	{
		SeguimientosViewModel _vm;
		public SeguimientosPage()
		{
			NavigationPage.SetHasNavigationBar(this, false);
			InitializeComponent();

			_vm = new SeguimientosViewModel();
			BindingContext = _vm;
		}

		void ListView_OnItemTapped(object sender, ItemTappedEventArgs e)
		{
			// Taps on items that are not a ChartEntry do nothing.
			if (e.Item is ChartEntry item)
			{
				// The tapped entry's IdChartEnty goes to the detail page with false and 0L as its
				// other arguments.
				Navigation.PushAsync(new SeguimientoPage(item.IdChartEnty, false, 0L));
			}
		}
	}
}
