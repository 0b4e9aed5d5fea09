/*
 * Shows one question with selectable options, bound to a view model built from the question id,
 * earlier answers and a consult flag. When multiple selection is off, tapping an option clears
 * every other selected option. The confirm button requires at least one selection, copies the
 * selected options into Respuestas, marks the page answered and sends "CerrarOpciones". Leaving
 * the page without confirming sends "CerrarOpcionesWA" instead, so subscribers can tell a
 * confirmed answer from a dismissal.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Xamarin.Forms;
using FenviVia.Entities;
using FenviVia.ViewModel;
using Xamarin.Forms.Xaml;
using FenviVia.Views.Common;
using FenviVia.Helpers;
using FenviVia.Resources;

namespace FenviVia.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PreguntaOpcionesPage: ContentPage
	{
		PreguntaOpcionesViewModel _vm;
		/// <summary>
		/// When false, the option handler keeps at most the clicked option selected.
		/// </summary>
		bool Multiple;

        public List<PreguntaOpcion> Respuestas;

        /// <summary>
        /// Set only on confirmation; OnDisappearing reads it to pick which message to send.
        /// </summary>
        bool Answered = false;

		public PreguntaOpcionesPage (long idPregunta, string nombrePregunta, bool multiple, List<IdsAndExtras> respuestasAnt = null, bool isConsulta= false)
		{
            Multiple = multiple;

            NavigationPage.SetHasNavigationBar(this, false);
            
     		InitializeComponent();

            // Agregamos el data context
            _vm = new PreguntaOpcionesViewModel(idPregunta, respuestasAnt, isConsulta);
            _vm.NombrePregunta = nombrePregunta;
			BindingContext = _vm;
            
		}
        
        private void CustomSwitchButton_OnClicked(object sender, EventArgs e)
        {
            var switccBtn = (CustomSwitchButton)sender;

            // ClassId carries the option id as text; long.Parse throws if it is not numeric.
            var currentSelectedPregunta = long.Parse(switccBtn.ClassId);

            if(Multiple == false)
            {
                foreach (var item in _vm.Opciones)
                {
                    if (item.IdPreguntaOpcion != currentSelectedPregunta)
                    {
                        if (item.Selected)
                            item.Selected = false;
                    }
                }
            }
        }

        private void RoundedButton_OnClicked(object sender, EventArgs e)
        {
            if (!_vm.Opciones.Any(x => x.Selected))
            {
                // ERROR
                Application.Current.MainPage.DisplayAlert("Error", AppResources.SeleccionarOpcion, "OK");
            }
            else
            {
                Respuestas = new List<PreguntaOpcion>();
                Respuestas = _vm.Opciones.Where(x => x.Selected == true).ToList();
                Answered = true;

                // Sent after Respuestas and Answered are set, so a subscriber reading this page
                // sees the chosen options.
                MessagingCenter.Send(this, "CerrarOpciones");
            }
        }

        protected override void OnDisappearing()
        {
            if (!Answered)
                MessagingCenter.Send(this, "CerrarOpcionesWA");

            base.OnDisappearing();
        }
    }
}
