/*
 * Loads the user's COVID questionnaire, lets them attach a proof photo from the camera or the
 * gallery, and saves the questionnaire back. The constructor starts Buscar, which fetches the
 * record, moves old dates forward and assigns Antecedentes on the main thread. TakePictureCommand
 * asks for the photo source; TakePicture or PickPicture then read the photo into bytes, store them
 * on Antecedentes and show them through Image1. Guardar posts the whole Antecedentes object and
 * raises Close on success. A photo taken before Antecedentes has loaded is discarded.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using FenviVia.Entities;
using FenviVia.Models.HistorialClinico;
using FenviVia.Resources;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Plugin.Settings;
using Xamarin.Forms;

namespace FenviVia.ViewModel.HistorialClinico
{
    public class CuestionarioCovidViewModel : VellaroViewModelBase
    {
        private Entities.CuestionarioCovid _antecedentes;
        private ImageSource _image1;
        private ImageSource _image2;
        public Entities.CuestionarioCovid Antecedentes
        {
            get => _antecedentes;
            set
            {
                _antecedentes = value;
                RaisePropertyChanged("Antecedentes");
            }
        }
        public ImageSource Image1
        {
            get => _image1;
            set
            {
                _image1 = value;
                RaisePropertyChanged("Image1");
            }
        }

        public CuestionarioCovidViewModel()
        {
            // The load is started without waiting for it, so Antecedentes stays null until the
            // response has been handled on the main thread.
            Buscar();
        }
        public async Task TakePicture(int numeroImagen)
        {
            await CrossMedia.Current.Initialize();

            if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
            {
                await Application.Current.MainPage.DisplayAlert("Error", AppResources.NoCamara, "OK");
                return;
            }

            // The camera path fixes the front camera, small size and quality 90; the gallery path
            // uses medium size and quality 30.
            var file = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions()
            {
                SaveToAlbum = false,
                DefaultCamera = CameraDevice.Front,
                CompressionQuality = 90,
                PhotoSize = PhotoSize.Small
            });
            // A null file means the user cancelled.
            if (file == null)
                return;
            byte[] imageBytes;
            using (var memoryStream = new MemoryStream())
            {
                int intentosCounter = 0;
                file.GetStream().CopyTo(memoryStream);
                imageBytes = memoryStream.ToArray();
                // The stream has been copied once. While that gives no bytes, the loop copies
                // again and waits one second, for up to ten passes, which is about ten seconds at
                // most. Once bytes arrive, the loop still counts to ten but does no further work.
                while (intentosCounter < 10)
                {
                    if (imageBytes.Count() == 0)
                    {
                        file.GetStream().CopyTo(memoryStream);
                        imageBytes = memoryStream.ToArray();
                        await Task.Delay(1000);
                    }
                    intentosCounter++;
                }
            }
            var stream = new MemoryStream(imageBytes);
            // The factory returns the same MemoryStream every time it is invoked.
            var image = ImageSource.FromStream(() => { return stream; });
            // Nothing is stored before Buscar has loaded Antecedentes.
            if (Antecedentes == null)
                return;
            // Only image number 1 is handled; any other number stores nothing but still raises
            // Antecedentes.
            switch (numeroImagen)
            {
                case 1:
                    Antecedentes.FotoCovid19UrlComprobantePrueba = imageBytes;
                    Image1 = image;
                    break;
            }
            // Raised because the bytes were written into a property of the existing object, which
            // its setter cannot report.
            RaisePropertyChanged("Antecedentes");
        }
        public async Task PickPicture(int numeroImagen)
        {
            await CrossMedia.Current.Initialize();

            if (!CrossMedia.Current.IsPickPhotoSupported)
            {
                await Application.Current.MainPage.DisplayAlert("Error", AppResources.NoPermisos, "OK");
                return;
            }

            var file = await CrossMedia.Current.PickPhotoAsync(new PickMediaOptions()
            {
                PhotoSize = PhotoSize.Medium,
                CompressionQuality = 30
            });
            if (file == null)
                return;
            byte[] imageBytes;
            using (var memoryStream = new MemoryStream())
            {
                int intentosCounter = 0;
                file.GetStream().CopyTo(memoryStream);
                imageBytes = memoryStream.ToArray();
                // Same retry as in TakePicture: up to ten passes, one second apart, while the
                // copied array is empty.
                while (intentosCounter < 10)
                {
                    if (imageBytes.Count() == 0)
                    {
                        file.GetStream().CopyTo(memoryStream);
                        imageBytes = memoryStream.ToArray();
                        await Task.Delay(1000);
                    }
                    intentosCounter++;
                }
            }
            var stream = new MemoryStream(imageBytes);
            var image = ImageSource.FromStream(() => { return stream; });
            if (Antecedentes == null)
                return;
            switch (numeroImagen)
            {
                case 1:
                    Antecedentes.FotoCovid19UrlComprobantePrueba = imageBytes;
                    Image1 = image;
                    break;
            }
            RaisePropertyChanged("Antecedentes");
        }
        public async Task Buscar()
        {
            IsLoading = true;
            var model = new CuestionarioCovidModel();
            RootObject<Entities.CuestionarioCovid> result = await model.GetAsync();
            // The result is applied on the main thread because doing so updates bound properties
            // and may show an alert.
            Device.BeginInvokeOnMainThread(async () =>
            {
                if (result.Error)
                    await Application.Current.MainPage.DisplayAlert("Error", result.ErrorDescription, "OK");
                else
                {
                    // Any of the three dates earlier than this fixed cutoff, such as
                    // DateTime.MinValue, is replaced with the current time before binding.
                    DateTime Date1 = new DateTime(1350, 5, 1, 8, 30, 52);
                    if (result.Result.FechaPrueba < Date1) result.Result.FechaPrueba = DateTime.Now;
                    if (result.Result.FechaSospecha < Date1) result.Result.FechaSospecha = DateTime.Now;
                    if (result.Result.FechaSospechaFin < Date1) result.Result.FechaSospechaFin = DateTime.Now;

                    Antecedentes = result.Result;
                }
                IsLoading = false;
            });
        }
        public async Task Guardar()
        {
            IsLoading = true;
            var model = new CuestionarioCovidModel();
            // The whole Antecedentes object is sent, including any photo bytes; it is still null
            // if Buscar has not finished.
            RootObject<int> result = await model.PostAsync(Antecedentes);
            if (result.Error)
                await Application.Current.MainPage.DisplayAlert("Error", result.ErrorDescription, "OK");
            else
            {
                await Application.Current.MainPage.DisplayAlert("Info", AppResources.GuardadoExito, "OK");
                // Raised only after the user dismisses the success alert; errors raise nothing.
                RaisePropertyChanged("Close");
            }
            IsLoading = false;
        }
        public RelayCommand TakePictureCommand => new RelayCommand(async () =>
        {
            string[] opciones = { AppResources.Camara, AppResources.Galeria };
            string answer = "";
            // Cancelling or dismissing the sheet gives an answer that matches neither option, so
            // nothing happens.
            answer = await Application.Current.MainPage.DisplayActionSheet(AppResources.ComoDeseaContinuar, AppResources.Cancelar, null, opciones);
            if (answer == AppResources.Camara)
                await TakePicture(1);
            else if (answer == AppResources.Galeria)
                await PickPicture(1);
        });
        public RelayCommand GuardarCommand => new RelayCommand(async () =>
        {
            await Guardar();
        });
    }
}
