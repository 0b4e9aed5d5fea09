/*
 * Shows one notification picked by its id: the constructor builds a view model from that id and
 * binds the page to it, and the document button opens the notification's Pdf address externally.
 */
namespace FenviVia.Views
{
    using FenviVia.ViewModel;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NotificacionPage
    {
        private NotificacionViewModel _vm;

        public NotificacionPage(long idNotificacion)
        {
            this.InitializeComponent();
            this._vm = new NotificacionViewModel(idNotificacion);
            this.BindingContext = this._vm;
        }

        private void DocumentButton_Clicked(object sender, System.EventArgs e)
        {
            // System.Uri throws if Pdf is null or not an absolute URI, and Device.OpenUri passes
            // the URI to the platform to open.
            Device.OpenUri(new System.Uri(this._vm.Notificacion.Pdf));
        }
    }
}
