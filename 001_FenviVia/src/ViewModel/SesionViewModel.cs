/*
 * Loads one session by id through SesionesModel and exposes it as Sesion. The page can then toggle
 * its favorite flag, reserve or release a seat, and check an attendee's QR code for access. The
 * constructor stores the id and starts Buscar; later calls read Sesion.IdSesion from the loaded
 * record instead. Each server reply carries Error and ErrorDescription. Buscar, MarcarFavoritos
 * and ReservarLiberarAsiento handle the reply inside Device.BeginInvokeOnMainThread and show an
 * alert on failure, while ConsultarQr sets its properties directly.
 */
using FenviVia.Entities;
using FenviVia.Models;
using FenviVia.Resources;
using GalaSoft.MvvmLight;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace FenviVia.ViewModel
{
    public class SesionViewModel : VellaroViewModelBase
    {
        string _foto;
        string _nombre;
        SesionDetail _sesion;

        /// <summary>
        /// Id given to the constructor; only Buscar uses it, and the other calls read the id from
        /// the loaded Sesion.
        /// </summary>
        long IdSesion;
        /// <summary>
        /// Outcome of the last ConsultarQr call: true when the server accepted the code, false when
        /// it answered with an error.
        /// </summary>
        bool _acceso;

        public SesionDetail Sesion { get => _sesion; set { _sesion = value; RaisePropertyChanged(nameof(Sesion)); } }
        public bool Acceso { get => _acceso; set { _acceso = value; RaisePropertyChanged(nameof(Acceso)); } }
        public string Foto { get => _foto; set { _foto = value; RaisePropertyChanged(nameof(Foto)); } }
        public string Nombre { get => _nombre; set { _nombre = value; RaisePropertyChanged(nameof(Nombre)); } }

        public SesionViewModel(long idSesion)
        {
            IdSesion = idSesion;
            // Empty placeholder so Sesion is not null while the fetch runs; Buscar is started
            // without being awaited, so the constructor returns before the session arrives.
            Sesion = new SesionDetail();
            Buscar();
        }

        public async Task Buscar()
        {
            IsLoading = true;
            SesionesModel model = new SesionesModel();
            var rootObject = await model.GetAsync(IdSesion);
            // The reply is applied on the main thread because it may show an alert and it replaces
            // Sesion.
            Device.BeginInvokeOnMainThread(async () =>
            {
                if (rootObject.Error)
                {
                    await Application.Current.MainPage.DisplayAlert("Error", rootObject.ErrorDescription, "OK");
                }
                else
                {
                    Sesion = rootObject.Result;
                }
                IsLoading = false;
            });
            IsLoading = false;
        }

        /// <summary>
        /// Sends the current Sesion.Favorito as the value to store, so it must already hold the new
        /// state; after success the alert follows it, with true showing the added text and false
        /// the removed text.
        /// </summary>
        public async Task MarcarFavoritos()
        {
            SesionesModel model = new SesionesModel();
            var rootObject = await model.GetAsync(Sesion.IdSesion, Sesion.Favorito);
            Device.BeginInvokeOnMainThread(async () =>
            {
                if (rootObject.Error)
                {
                    await Application.Current.MainPage.DisplayAlert("Error", rootObject.ErrorDescription, "OK");
                }
                else
                {
                    if (Sesion.Favorito)
                    {
                        await Application.Current.MainPage.DisplayAlert("Info", '"' + Sesion.NombreSesion + "\" " + AppResources.MisSesionesAgregar + ".", "OK");
                    }
                    else
                    {
                        await Application.Current.MainPage.DisplayAlert("Info", '"' + Sesion.NombreSesion + "\" " + AppResources.MisSesionesEliminar + ".", "OK");
                    }
                }
                IsLoading = false;
            });
        }

        public async Task ReservarLiberarAsiento()
        {
            SesionesModel model = new SesionesModel();
            var rootObject = await model.PostAsync(Sesion.IdSesion, Sesion.Reservo);
            Device.BeginInvokeOnMainThread(async () =>
            {
                if (rootObject.Error)
                {
                    await Application.Current.MainPage.DisplayAlert("Error", rootObject.ErrorDescription, "OK");
                    // Reservo is the value that was sent, so on failure it is inverted back: a
                    // request sent with true leaves it false. The ErrorReservacion name is raised
                    // for whoever listens for it.
                    Sesion.Reservo = !Sesion.Reservo;
                    RaisePropertyChanged("ErrorReservacion");
                }
                else
                {

                    if (Sesion.Reservo)
                    {
                        await Application.Current.MainPage.DisplayAlert("Info", AppResources.SesionAgregarReservacion, "OK");
                    }
                    else
                    {
                        await Application.Current.MainPage.DisplayAlert("Info", AppResources.SesionEliminarReservacion, "OK");
                    }
                }
            });
        }

        /// <summary>
        /// Checks a scanned code against this session's venue and id. On failure only Acceso
        /// changes, so Nombre and Foto keep the last accepted attendee's values.
        /// </summary>
        public async Task ConsultarQr(string qr)
        {
            IsLoading = true;
            RegistroAsistentesModel model = new RegistroAsistentesModel();
            var rootObject = await model.PostAsync(qr, Sesion.IdSede, Sesion.IdSesion);

            if (rootObject.Error)
            {
                Acceso = false;
            }
            else
            {
                Acceso = true;
                Nombre = rootObject.Result.Nombre;
                Foto = rootObject.Result.Foto;
            }

            IsLoading = false;
        }
    }
}
