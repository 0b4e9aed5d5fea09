/*
 * Shows a photo, a name and an optional status text, then closes when its button is tapped, either
 * by popping a modal and broadcasting "Close", or by popping the navigation stack.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenviVia.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AccesoAceptadoPage : ContentPage
	{
		private bool modal = false;
		public AccesoAceptadoPage(string imagen, string name, string estatus = "",bool modal = false)
		{
			this.modal = modal;
			InitializeComponent();
			foto.Source = imagen;

			nombre.Text = name;
			// A blank or whitespace status keeps the label's XAML text.
			if(!string.IsNullOrWhiteSpace(estatus))
			{
				this.estatus.Text = estatus;
			}
			
		}

		private async void RoundedButton_Clicked(object sender, EventArgs e)
		{
			if(modal)
			{
				await Navigation.PopModalAsync(true);
				// Sent after the modal pop finishes.
				MessagingCenter.Send<AccesoAceptadoPage>(this, "Close");
			}
			else
			{
				await Navigation.PopAsync();
			}
			
		}
	}
}
