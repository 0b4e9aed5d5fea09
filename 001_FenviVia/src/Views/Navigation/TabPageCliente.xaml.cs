/*
 * Routes notification taps to a target page and returns the user to the home tab. Targets arrive
 * as MessagingCenter messages from App while the app runs, or from values stored in Settings and
 * read when the page appears. Each route first pops to the root and selects TbHome. It pushes
 * nothing if a page of that type is already stacked, and may wait the delay given in the
 * parameters before pushing. Going home also checks whether the user answered the questions and
 * stores the outcome in Settings.PerfilCompletado.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using FenviVia.Entities;
using FenviVia.Models;
using BottomBar.XamarinForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json;
using static FenviVia.Resources.AppResources;

namespace FenviVia.Views.Navigation
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class TabPageCliente : BottomBarPage
	{
		public event EventHandler CerrarSesion;
		
		/// <summary>
		/// The doctor's main screen. The home and profile tabs raise GoHome, and logout from the
		/// profile tab is re-raised as this page's CerrarSesion event.
		/// </summary>
		public TabPageCliente ()
		{
			NavigationPage.SetHasNavigationBar(this, false);
			InitializeComponent ();
            BarTextColor = Color.FromHex("#00b08f");
			FixedMode = true;

			TabPefil.CerrarSesion += TabPefilOnCerrarSesion;
			TabPefil.GoHome += TabPefilOnGoHome;
			TbHome.GoHome += TabPefilOnGoHome;

			// A tab page built again takes over these messages from the one before it.
			MessagingCenter.Unsubscribe<App, Notificacion>(Application.Current, "OpenFromNotificationBar");
			MessagingCenter.Unsubscribe<App, Notificacion>(Application.Current, "NotificacionSeleccionada");

			// Both messages go to the same handler, so a tap on the system notification bar and a
			// notification chosen inside the app open pages the same way.
			MessagingCenter.Subscribe<App, Notificacion>(Application.Current, "OpenFromNotificationBar", (sender, notificacion) =>
			{
				OpenFromNotificacionBar(notificacion);
			});
			
			MessagingCenter.Subscribe<App, Notificacion>(Application.Current, "NotificacionSeleccionada", (sender, notificacion) =>
			{
				OpenFromNotificacionBar(notificacion);
			});
		}

		private void TabPefilOnGoHome(object o, EventArgs eventArgs)
		{
			GoHome();
		}

		/// <summary>
		/// Popping to the root before selecting TbHome leaves the home tab showing its first page
		/// rather than one pushed on top of it.
		/// </summary>
		async void GoHome()
		{
			await Navigation.PopToRootAsync();
			CurrentPage = TbHome;
			
			var model = new PreguntasSocioModel();
			
			var resultPreguntas = await model.ContestoPreguntasUsuario();

			// PerfilCompletado is set on both branches, so a value left by an earlier check is
			// always overwritten.
			if (!resultPreguntas.Result)
			{
				Settings.PerfilCompletado = false;
			}
			else
			{
				Settings.PerfilCompletado = true;
			}
		}

		async void OpenFromNotificacionBar(Notificacion notificacion)
		{
			// A null or blank PageToOpen is ignored, and an unknown value falls through the switch
			// without navigating.
			if (!string.IsNullOrWhiteSpace(notificacion.PageToOpen))
			{
				// A notification without parameters (null or empty, as a push may come) gets empty ones.
				var parameters = JsonConvert.DeserializeObject<NotificationParameters>(notificacion.Parameters ?? string.Empty) ?? new NotificationParameters();

				switch (notificacion.PageToOpen)
				{
					case "encuesta":
						await AbrirHome();
						// A repeated tap while a survey is already open returns here, so no second
						// copy is stacked.
						if (Navigation.NavigationStack.Any(x => x.GetType() == typeof(EncuestaPage)) || Navigation.ModalStack.Any(x => x.GetType() == typeof(EncuestaPage)))
							return;
						// TiempoEspera is passed to Task.Delay as milliseconds: 1500 waits 1.5 s
						// after the pop before pushing, and 0 or a negative value skips the wait.
						if (parameters.TiempoEspera > 0)
						{
							await Task.Delay(parameters.TiempoEspera);
						}
						await Navigation.PushAsync(new EncuestaPage(parameters.IdEncuesta));
						break;
					case "calificacion":
						await AbrirHome();
						if (Navigation.NavigationStack.Any(x => x.GetType() == typeof(CalificarEventoPage)) || Navigation.ModalStack.Any(x => x.GetType() == typeof(CalificarEventoPage)))
							return;
						if (parameters.TiempoEspera > 0)
						{
							await Task.Delay(parameters.TiempoEspera);
						}
						await Navigation.PushAsync(new CalificarEventoPage(parameters.IdEvento));
						break;
					case "notificacion":
						await AbrirHome();
						if (!Navigation.NavigationStack.Any(x => x.GetType() == typeof(NotificacionPage)) && !Navigation.ModalStack.Any(x => x.GetType() == typeof(Notificacion)))
						{
							if (parameters?.TiempoEspera > 0)
							{
								await Task.Delay(parameters.TiempoEspera);
							}
							// This case uses the notification's own IdNotificacion rather than a
							// value from the parameters.
							await Navigation.PushAsync(new NotificacionPage(notificacion.IdNotificacion));
						}
						break;
				}
			}
		}

		/// <summary>
		/// Runs the same check as GoHome, but on unanswered questions also asks the user and, on
		/// yes, pushes OrganizacionesPacientePage.
		/// </summary>
		private async Task CheckPreguntasSocio()
		{
			var model = new PreguntasSocioModel();			
			var resultPreguntas = await model.ContestoPreguntasUsuario();

			if (!resultPreguntas.Result)
			{
				Settings.PerfilCompletado = false;

				// The alert is shown on Application.Current.MainPage, and answer is true only when
				// the Si button is chosen.
				var answer = await Application.Current.MainPage.DisplayAlert(CompletaPerfil, CompletaPerfilPregunta, Si, "No");
                                                
				if (answer)
				{
					var page = new OrganizacionesPacientePage();
					await Navigation.PushAsync(page);
				}
			}
			else
			{
				Settings.PerfilCompletado = true;
			}
		}

		void PageOnGoHome(object o, EventArgs eventArgs)
		{
			GoHome();
		}

		private void TabPefilOnCerrarSesion(object sender, EventArgs eventArgs)
		{
			OnCerrarSesion();
		}

		protected virtual void OnCerrarSesion()
		{
			// Copying the delegate first means a handler removed between the null check and the
			// call cannot cause a null reference.
			EventHandler handler = CerrarSesion;
			handler?.Invoke(this, EventArgs.Empty);
		}		
				
		/// <summary>
		/// Returns a Task so the routing code can wait for the pop to finish before pushing onto
		/// the home tab.
		/// </summary>
		public async Task AbrirHome()
		{
			await Navigation.PopToRootAsync();
			CurrentPage = TbHome;
		}
		
		/// <summary>
		/// A cold start from a tapped notification: MainActivity stored its target before the tabs
		/// existed, and they open it once they are shown.
		/// </summary>
		protected override void OnAppearing()
		{
			base.OnAppearing();
			OpenFromNotification();
		}

		/// <summary>
		/// Reads the pending notification from Settings instead of a message, once; only the survey
		/// page is handled.
		/// </summary>
		async void OpenFromNotification()
		{
			if (!string.IsNullOrWhiteSpace(Settings.NotificationPageToOpen))
			{
				var parameters = JsonConvert.DeserializeObject<NotificationParameters>(Settings.NotificationParameters ?? string.Empty) ?? new NotificationParameters();
				var pageToOpen = Settings.NotificationPageToOpen;
				// Cleared before any await, so OnAppearing firing again when the pushed survey is
				// popped does not open it a second time.
				Settings.NotificationPageToOpen = string.Empty;

				switch (pageToOpen)
				{
					case "encuesta":
						await AbrirHome();
						if (Navigation.NavigationStack.Any(x => x.GetType() == typeof(EncuestaPage)) || Navigation.ModalStack.Any(x => x.GetType() == typeof(EncuestaPage)))
							return;
						if (parameters.TiempoEspera > 0)
						{
							await Task.Delay(parameters.TiempoEspera);
						}
						await Navigation.PushAsync(new EncuestaPage(parameters.IdEncuesta));
						break;
				}
			}
		}
	}
}
