/*
 * Shows an answer option with ConTexto when its TextoExtra flag is true and with SinTexto
 * otherwise; items must be PreguntaOpcion.
 */
using FenviVia.Entities;
using Xamarin.Forms;

namespace FenviVia.Helpers
{
    public class PreguntaOpcionTemplateSelector : DataTemplateSelector
    {
        public DataTemplate ConTexto { get; set; }
        public DataTemplate SinTexto { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
            => ((PreguntaOpcion)item).TextoExtra ? ConTexto : SinTexto;
    }
}
