/*
 * Shows the question categories and, when one is tapped, opens the emotional health page for it,
 * unless a different category is already marked selected.
 */
using FenviVia.Helper;
using FenviVia.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenviVia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PreguntasSocioPage : ContentPage
	{
		public PreguntasSocioPage ()
		{
			InitializeComponent ();
            this.Title = AppResources.SaludSocialEmocialTitulo;
        }

        private void LvPreguntas_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing the selection below raises this handler again with a null item, so that
            // second call stops here.
            if (e.SelectedItem == null)
                return;

            ((ListView)sender).SelectedItem = null;

            foreach (object itemSelected in LvPreguntas.ItemsSource)
            {
                var _preguntaItemSelected = (PreguntasSocioCategoria)itemSelected;
                // Navigation is blocked when any other category has IsSelected set; the tapped
                // category being selected itself does not block it.
                if ((((PreguntasSocioCategoria)e.SelectedItem).Codigo != _preguntaItemSelected.Codigo) && (_preguntaItemSelected.IsSelected))
                    return;
            }

            var preguntaSelected = (PreguntasSocioCategoria)e.SelectedItem;

            Navigation.PushAsync(new MainSaludSocialEmocionalPage(preguntaSelected), false);
        }
    }
}
