/*
 * Shows a clinical-history menu whose entries depend on permission flags held by the view model.
 * Each time the page appears it fills the header labels from Settings, clears the list and calls
 * Buscar. When the view model raises PropertyChanged for Permisos, AsignarPermisos rebuilds the
 * list from those flags. Tapping an entry creates that entry's page type by reflection and pushes
 * it, and each cell slides and fades in as it appears.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using FenviVia.Entities;
using FenviVia.ViewModel;
using FenviVia.Views.Shared;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FenviVia.Resources;

namespace FenviVia.Views.HistorialClinico
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HistorialClinicoPage : ContentPage
    {
        private HistorialClinicoViewModel _vm;
        
        public HistorialClinicoPage()
        {
            this.SetValue(NavigationPage.HasNavigationBarProperty, false);
            InitializeComponent();
            _vm = new HistorialClinicoViewModel();
            // The handler is attached in the constructor, before OnAppearing first calls Buscar,
            // so a Permisos change raised during that search reaches AsignarPermisos.
            _vm.PropertyChanged += _vm_PropertyChanged;
            this.BindingContext = _vm;
        }

        private void _vm_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The name must match exactly, and every other property notification is ignored.
            if (e.PropertyName == "Permisos")
            {
                AsignarPermisos();
            }

        }

        protected override void OnAppearing()
        {
            LabelNombre.Text = Settings.NombreCompleto;
            // The holder's name appears only for associated accounts; otherwise the label is
            // blanked so no value from an earlier account stays visible.
            LabelTitular.Text = Settings.IsCuentaAsociada ? $"{AppResources.Titular}: {Settings.NombreCompletoPadre}" : string.Empty;
            LabelOrganizacion.Text = Settings.TipoPersona == "medico" ? Settings.NombreOrganizacionActual : string.Empty;
            // Clearing the source leaves the list empty until AsignarPermisos runs again, so
            // entries built from earlier permissions are not shown in the meantime.
            ListViewHistorialClinico.ItemsSource = null;

            _vm.Buscar();
            
            base.OnAppearing();
        }

        private void AsignarPermisos()
        {
            // List order is display order: two fixed entries, the optional entries, two more fixed
            // entries, then the questionnaire. For example, if only the adults flag is true and
            // the user is not the excluded account, the list has 6 entries.
            var HistorialClinico = new List<SampleCategory>
            {
                new SampleCategory
                {
                    Icon = Shared.Icon.FAUsers,
                    Name = AppResources.AntecedentesHeredofamiliares,
                    Page = typeof(AntecedentesHeredofamiliaresPage)
                },
                new SampleCategory
                {
                    Icon = Shared.Icon.FAUsers,
                    Name = AppResources.AntecedentesPatologicos,
                    Page = typeof(AntecedentesPatologicosPage)
                },
            };
            
            if(_vm.Permisos.AntecedentesNoPatologicosAdultos)
                HistorialClinico.Add(new SampleCategory
                {
                    Icon = Shared.Icon.FAUsers,
                    Name = AppResources.AntecedentesNoPatologicos,
                    Page = typeof(AntecedentesNoPatologicosPage)
                });
            
            if(_vm.Permisos.AntecedentesNoPatologicosNiños)
                HistorialClinico.Add(new SampleCategory
                {
                    Icon = Shared.Icon.FAUsers,
                    Name = AppResources.AntecedentesNoPatologicosNinos,
                    Page = typeof(AntecedentesNoPatologicosNinosPage)
                });
            
            if(_vm.Permisos.AntecedentesGineoobdtreticos)
                HistorialClinico.Add(new SampleCategory
                {
                    Icon = Shared.Icon.FAUsers,
                    Name = AppResources.AntecedentesGinecoobstetricos,
                    Page = typeof(AntecedentesGinecoobstetricosPage)
                });
            
            HistorialClinico.Add(new SampleCategory
                {
                    Icon = Shared.Icon.FAUsers,
                    Name = AppResources.MedicamentosAlergias,
                    Page = typeof(MedicamentosAlergiasPage)
                });
            
            HistorialClinico.Add(new SampleCategory
                {
                    Icon = Shared.Icon.FAUsers,
                    Name = AppResources.CartillaVacunas,
                    Page = typeof(CartillaVacunasPage)
                });
            
            // The questionnaire entry is left out only when the signed-in user equals this one
            // account string exactly.
            if (Settings.User != "usuario.oculto@correo.example")
            {
                HistorialClinico.Add(new SampleCategory
                {
                    Icon = Shared.Icon.FAUsers,
                    Name = AppResources.CuestionarioCovid,
                    Page = typeof(CuestionarioCovidPage)
                });
            }
            
            // Assigning a new list replaces every item rather than appending to the previous list.
            ListViewHistorialClinico.ItemsSource = HistorialClinico;
        }
        
        
        async void
            ListView_OnItemTapped(object sender, ItemTappedEventArgs e)
        {
            
            if (e.Item is SampleCategory sample) 
            {
                // Activator needs a public parameterless constructor on the page type, and the as
                // cast gives null if the type is not a Page.
                var page = Activator.CreateInstance(sample.Page) as Page;
                await Navigation.PushAsync(page);
            }
        }

        async void ViewCell_Appearing(object sender, System.EventArgs e)

        {
            var cell = sender as ViewCell;
            var view = cell.View;
            // The cell view starts 100 units to the left and nearly transparent so the animations
            // below move it into place.
            view.TranslationX = -100;
            view.Opacity = 0.1;

            // WhenAny completes when the 250 ms slide finishes, while the 500 ms fade keeps
            // running on its own.
            await Task.WhenAny
            (
                view.TranslateTo(0.0, 0.0, 250u, Easing.SinIn),
                view.FadeTo(1, 500u, Easing.BounceIn)
            );
        }
    }
}
