/*
 * Uses the open-answer template for questions whose Abierta flag is true and the multiple-choice
 * template otherwise. The cast throws for items that are not Pregunta.
 */
using FenviVia.Entities;
using Xamarin.Forms;

namespace FenviVia.Helpers
{
    public class PreguntaDataTemplateSelector : DataTemplateSelector
    {
        public DataTemplate PreguntaAbiertaTemplate { get; set; }
        public DataTemplate PreguntaMultipleTemplate { get; set; }


        protected override DataTemplate OnSelectTemplate(object item, BindableObject contaier)
            => ((Pregunta)item).Abierta ? PreguntaAbiertaTemplate : PreguntaMultipleTemplate;
    }
}
