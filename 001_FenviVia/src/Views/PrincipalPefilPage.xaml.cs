/*
 * Shows the signed-in user's profile header and routes menu choices to other pages. The header
 * holds the name, the account holder, the organization and the app version. Header values are read
 * from Settings in the constructor and reread on every appearance. A menu choice can arrive
 * through the view model's PantallaSeleccionada property, a list tap or a list selection. Each
 * route maps a logout entry to a confirmation prompt and PreguntasSocioPage to
 * OrganizacionesPacientePage. Each also opens TerminosCondicionesPage with true and creates any
 * other page type by reflection. Logout and go-home requests are passed to the owner through the
 * CerrarSesion and GoHome events.
 */
using System;
using FenviVia.Entities;
using FenviVia.Models;
using FenviVia.Resources;
using FenviVia.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FenviVia.Views.Shared;


namespace FenviVia.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PrincipalPefilPage : ContentPage
	{
		/// <summary>
		/// Raised only after the user confirms the prompt and LogOutAsync has finished.
		/// </summary>
		public event EventHandler CerrarSesion;
		/// <summary>
		/// Raised through OnGoHome when PreguntasSocioOnGoHome runs.
		/// </summary>
		public event EventHandler GoHome;

		private PrincipalPerfilViewModel _vm;

        public PrincipalPefilPage ()
		{
			InitializeComponent ();

			_vm = new PrincipalPerfilViewModel();
            // The handler acts only on PantallaSeleccionada, so the property sets below pass
            // through it without effect.
            _vm.PropertyChanged += VmOnPropertyChanged;
		    this.BindingContext = _vm;

			_vm.UserName = Settings.User;

			var versionTracking = Plugin.VersionTracking.CrossVersionTracking.Current;
			_vm.Version = "v" + versionTracking.CurrentVersion;

			// Only a "medico" user gets the organization label filled and a tap that opens the
			// organization list.
			if (Settings.TipoPersona == "medico")
            {
                LabelOrganizacion.Text = Settings.NombreOrganizacionActual;

                TapGestureRecognizer tap = new TapGestureRecognizer();
                tap.Tapped += (sender, args) => {
                    Navigation.PushAsync(new OrganizacionesMedicoPage());
                };

                LabelOrganizacion.GestureRecognizers.Add(tap);
            }
		}

        protected override void OnAppearing()
        {
            // These labels are reread on each appearance, so Settings changed on pages pushed on
            // top show up when the user returns.
            LabelNombre.Text = Settings.NombreCompleto;
            // For an associated account this shows the Titular prefix, ": " and the parent's full
            // name; otherwise the label is empty.
            LabelTitular.Text = Settings.IsCuentaAsociada ? AppResources.Titular + ": " + Settings.NombreCompletoPadre : string.Empty;
            LabelOrganizacion.Text = Settings.TipoPersona == "medico" ? Settings.NombreOrganizacionActual : string.Empty;
			base.OnAppearing();
            _vm.Buscar();
		}

        private async void VmOnPropertyChanged(object sender, EventArgs e)
        {
            // The handler takes plain EventArgs, so the property name is read only after a pattern
            // match.
            if (e is System.ComponentModel.PropertyChangedEventArgs args)
                if (args.PropertyName == "PantallaSeleccionada")
                {
                    var sample = _vm.PantallaSeleccionada;
                    if (sample != null)
                    {
                        if (sample.Page == typeof(CerrarSesionPage)) {
                            var answer = await DisplayAlert(AppResources.CerrarSesion, AppResources.CerrarSesionPregunta, AppResources.Si, AppResources.No);
                            if (answer)
                            {
                                var model = new LoginModel();
                                await model.LogOutAsync();
                                OnCerrarSesion();
                            }
                    }
                    else if (sample.Page == typeof(PreguntasSocioPage))
					{
						var preguntasSocio = new OrganizacionesPacientePage();
                            await Navigation.PushAsync(preguntasSocio);
                    }

						else if (sample.Page == typeof(TerminosCondicionesPage))
                        {
                            await Navigation.PushAsync(new TerminosCondicionesPage(true));
                    }

						else
						{
							// The fallback needs a public parameterless constructor, or Activator
							// throws; a type that is not a Page yields null.
							var page = Activator.CreateInstance(sample.Page) as Page;
							await Navigation.PushAsync(page);
						}

						// Resetting the selection lets the same entry fire again later. The reset
						// re-enters this handler, where the null check stops it.
						_vm.PantallaSeleccionada = null;
                    }
                }
        }

		async void ListView_OnItemTapped(object sender, ItemTappedEventArgs e)
		{
			var sample = e.Item as SampleCategory;
			if (sample != null)
			{
				if (sample.Page == typeof(CerrarSesionPage))
				{
					var answer = await DisplayAlert(AppResources.CerrarSesion, AppResources.CerrarSesionPregunta, AppResources.Si, AppResources.No);
					if (answer)
					{
						var model = new LoginModel();
						await model.LogOutAsync();
						OnCerrarSesion();
					}
				}
				else if (sample.Page == typeof(PreguntasSocioPage))
				{
					var preguntasSocio = new OrganizacionesPacientePage();
					await Navigation.PushAsync(preguntasSocio);
				}
					
				else if (sample.Page == typeof(TerminosCondicionesPage))
					await Navigation.PushAsync(new TerminosCondicionesPage(true));
				else if(sample.Page == typeof(CuentasAsociadas))
				{
					// Only the tap route passes the parent user id; the other routes would send
					// CuentasAsociadas to the Activator fallback.
					await Navigation.PushAsync(new CuentasAsociadas(Settings.IdUserPadre));
				}
				else {
					var page = Activator.CreateInstance(sample.Page) as Page;
					await Navigation.PushAsync(page);
				}
			}
		}

        private void PreguntasSocioOnGoHome(object sender, EventArgs eventArgs)
        {

			// Forwards to OnGoHome so that GoHome subscribers are notified.
			OnGoHome();
        }

        protected virtual void OnCerrarSesion()
		{
			// The local copy stops a subscriber removed between the null check and the call from
			// causing a null invoke.
			var handler = CerrarSesion;
			handler?.Invoke(this, EventArgs.Empty);
		}

		protected virtual void OnGoHome()
		{
			var handler = GoHome;
			handler?.Invoke(this, EventArgs.Empty);
		}

        private async void LvPantallas_OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Applies the same mapping as the tap handler but without the CuentasAsociadas case.
            var sample = e.SelectedItem as SampleCategory;
            if (sample != null)
            {
                if (sample.Page == typeof(CerrarSesionPage))
				{
					var answer = await DisplayAlert(AppResources.CerrarSesion, AppResources.CerrarSesionPregunta, AppResources.Si, AppResources.No);
					if (answer)
					{
						var model = new LoginModel();
						await model.LogOutAsync();
						OnCerrarSesion();
					}
				}
					
				else if (sample.Page == typeof(PreguntasSocioPage))
				{
					var preguntasSocio = new OrganizacionesPacientePage();
					await Navigation.PushAsync(preguntasSocio);
				}
                else if(sample.Page == typeof(TerminosCondicionesPage))
                    await Navigation.PushAsync(new TerminosCondicionesPage(true));
                else
                {
                    var page = Activator.CreateInstance(sample.Page) as Page;
                    await Navigation.PushAsync(page);
                }
            }
        }
    }
}
