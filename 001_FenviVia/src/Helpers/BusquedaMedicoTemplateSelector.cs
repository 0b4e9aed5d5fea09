/*
 * Picks a list item's template by its IdMedico: a positive id gets MedicoTemplate, and zero or a
 * negative id gets OtroTemplate.
 */
using FenviVia.Entities;
using Xamarin.Forms;

namespace FenviVia.Helpers
{
    public class BusquedaMedicoTemplateSelector : DataTemplateSelector
    {
        public DataTemplate MedicoTemplate { get; set; }
        public DataTemplate OtroTemplate { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // Every bound item must be a Medico, or this cast throws InvalidCastException.
            return ((Medico)item).IdMedico > 0 ? this.MedicoTemplate : this.OtroTemplate;
        }
    }
}
