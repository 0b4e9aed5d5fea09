/*
 * Chooses a list template for each notification. Items with a positive IdEvento get
 * EventoTemplate; zero or negative ids get NotificacionTemplate. The cast throws for items that
 * are not Notificacion.
 */
using FenviVia.Entities;
using Xamarin.Forms;

namespace FenviVia.Helpers
{
    public class NotificationDataTemplateSelector : DataTemplateSelector
    {
        public DataTemplate EventoTemplate { get; set; }
        public DataTemplate NotificacionTemplate { get; set; }


        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
            => ((Notificacion)item).IdEvento > 0 ? EventoTemplate : NotificacionTemplate;
    }
}
