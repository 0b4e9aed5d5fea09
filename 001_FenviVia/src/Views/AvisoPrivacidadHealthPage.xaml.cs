/*
 * Shows a privacy notice page with its navigation bar hidden, and its cancel button pops the page
 * from the navigation stack to return to the previous page.
 */
using System;
using FenviVia.Helpers;
using FenviVia.Resources;
using Newtonsoft.Json;
using Plugin.Settings;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenviVia.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AvisoPrivacidadHealthPage : ContentPage
	{
		public AvisoPrivacidadHealthPage()
		{
			NavigationPage.SetHasNavigationBar(this, false);
			InitializeComponent();
		}

		private void CancelarButton_OnClicked(object sender, EventArgs e)
		{
			// This only works if the page was pushed onto a NavigationPage stack.
			Navigation.PopAsync();
		}
	}
}
