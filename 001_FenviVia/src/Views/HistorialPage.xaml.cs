/*
 * Binds the page to an OrganizacionesPacienteViewModel and calls its Buscar each time the page
 * appears. A menu item's parameter is read as an organization id and passed to Eliminar once the
 * user confirms. The add button opens OrganizacionesPage only when no instance is already on the
 * stack.
 */
using System;
using System.Linq;
using FenviVia.ViewModel;
using FenviVia.Views.Common;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenviVia.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class HistorialPage : ContentPage
	{
		#region "Constructores"
		private OrganizacionesPacienteViewModel _vm;
		public HistorialPage()
		{
			InitializeComponent();

			_vm = new OrganizacionesPacienteViewModel();

			BindingContext = this._vm;
		}
		#endregion

		#region "Metodos sobreescritos"
		protected override void OnAppearing()
		{
			base.OnAppearing();
			// Buscar also runs when the user comes back from the pushed OrganizacionesPage.
			this._vm.Buscar();
		}
		#endregion

		#region "Métodos de eventos"

		private void ListView_OnItemTapped(object sender, ItemTappedEventArgs e)
		{

		}

		private async void MenuItem_OnClicked(object sender, EventArgs e)
		{
			var menu = sender as MenuItem;
			if (menu != null)
			{
				var idOrganizacion = 0;
				// A parameter that does not parse as an integer is ignored and no prompt is shown.
				if (int.TryParse(menu.CommandParameter.ToString(), out idOrganizacion))
				{
					var answer = await DisplayAlert(FenviVia.Resources.AppResources.Pregunta, FenviVia.Resources.AppResources.OrganizacionConfirmacionEliminar, FenviVia.Resources.AppResources.Si, FenviVia.Resources.AppResources.No);
					if (!answer) return;
					this._vm.Eliminar(idOrganizacion);
				}
			}
		}

		private async void Agregar_OnClicked(object sender, EventArgs e)
		{
			// Both the navigation and modal stacks are checked, so repeated taps cannot push a
			// second OrganizacionesPage.
			if (this.Navigation.NavigationStack.All(x => x.GetType() != typeof(OrganizacionesPage)) && this.Navigation.ModalStack.All(x => x.GetType() != typeof(OrganizacionesPage)))
				await this.Navigation.PushAsync(new OrganizacionesPage());
		}
		#endregion


	}
}
