/*
 * Manages the pathological history record, including two photos of COVID-19 test receipts that are
 * stored as byte arrays on the entity and mirrored as ImageSource previews. TakePictureCommand and
 * TakePictureCommand2 ask for camera or gallery and call TakePicture or PickPicture with slot 1 or
 * 2. Those methods read the photo into bytes, write the bytes into the matching entity field and
 * preview, and notify Antecedentes. Buscar loads the record and normalizes four list JSON fields,
 * and Guardar posts it with the photo bytes it holds.
 */
using FenviVia.Entities;
using FenviVia.Entities.HistorialClinico;
using FenviVia.Models.HistorialClinico;
using FenviVia.Resources;
using GalaSoft.MvvmLight.Command;
using Plugin.Media;
using Plugin.Media.Abstractions;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace FenviVia.ViewModel.HistorialClinico
{
    public class AntecedentesPatologicosViewModel : VellaroViewModelBase
    {
        #region Propiedades

        private Entities.HistorialClinico.AntecedentesPatologicos _antecedentes;
        public Entities.HistorialClinico.AntecedentesPatologicos Antecedentes
        {
            get => _antecedentes;
            set { _antecedentes = value; RaisePropertyChanged(); }
        }

        /// <summary>
        /// Preview for slot 1, kept in step with Antecedentes.FotoCovid19UrlComprobantePrueba by
        /// TakePicture and PickPicture; Buscar does not fill it from the fetched record.
        /// </summary>
        private ImageSource _image1;
        public ImageSource Image1
        {
            get => _image1;
            set { _image1 = value; RaisePropertyChanged(); }
        }

        /// <summary>
        /// Preview for slot 2, paired with Antecedentes.FotoCovid19UrlComprobantePruebaAnticuerpos.
        /// </summary>
        private ImageSource _image2;
        public ImageSource Image2
        {
            get => _image2;
            set { _image2 = value; RaisePropertyChanged(); }
        }
        #endregion

        #region Constructor

        public AntecedentesPatologicosViewModel()
        {
            Buscar();
        }

        #endregion

        
        #region Funciones

        /// <summary>
        /// numeroImagen selects the slot, 1 or 2. Any other value still reads the photo but stores
        /// nothing, and it still raises the Antecedentes notification.
        /// </summary>
        public async Task TakePicture(int numeroImagen)
        {
            // The media plugin is initialized before its capability flags and capture call are
            // read; a missing camera or unsupported capture ends with the NoCamara alert and no
            // change.
            await CrossMedia.Current.Initialize();
            if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
            {
                await Application.Current.MainPage.DisplayAlert("Error", AppResources.NoCamara, "OK");
                return;
            }

            var file = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions
            {
                SaveToAlbum = false,
                DefaultCamera = CameraDevice.Front,
                CompressionQuality = 90,
                PhotoSize = PhotoSize.Small
            });
            // If no file comes back, for example after a cancelled capture, nothing is changed.
            if (file == null)
                return;

            byte[] lsBytes;
            using (var memory = new MemoryStream())
            {
                int count = 0;
                file.GetStream().CopyTo(memory);
                lsBytes = memory.ToArray();

                // The loop always makes ten passes, but a pass only re-reads the file and waits a
                // second while the byte array is still empty. For example, if the first read gives
                // 0 bytes and the second gives data, one second is spent and the remaining passes
                // do nothing. If the file never yields data, about ten seconds pass and lsBytes
                // stays empty.
                while (count < 10)
                {
                    if (lsBytes.LongCount() == 0)
                    {
                        file.GetStream().CopyTo(memory);
                        lsBytes = memory.ToArray();
                        await Task.Delay(1000);
                    }
                    count++;
                }
            }
            // The preview reads from its own stream over the same byte array that is stored on the
            // entity.
            System.IO.Stream imageStream = new System.IO.MemoryStream(lsBytes);
            ImageSource image = ImageSource.FromStream(() => imageStream);
            // This check runs after the capture, so a photo taken before Buscar has assigned the
            // record is discarded.
            if (Antecedentes == null)
                return;
            switch (numeroImagen)
            {
                case 1:
                    Antecedentes.FotoCovid19UrlComprobantePrueba = lsBytes;
                    Image1 = image;
                    break;
                case 2:
                    Antecedentes.FotoCovid19UrlComprobantePruebaAnticuerpos = lsBytes;
                    Image2 = image;
                    break;
            }
            // Needed because assigning a field on the entity does not pass through the
            // Antecedentes setter, so bindings to its members would not refresh otherwise.
            RaisePropertyChanged("Antecedentes");
        }

        /// <summary>
        /// Gallery counterpart of TakePicture, with the same slot rules, empty-read retry and late
        /// Antecedentes check. It asks for medium size at 30 percent quality and shows NoPermisos
        /// when picking is not supported.
        /// </summary>
        public async Task PickPicture(int numeroImagen)
        {
            await CrossMedia.Current.Initialize();
            if (!CrossMedia.Current.IsPickPhotoSupported)
            {
                await Application.Current.MainPage.DisplayAlert("Error", AppResources.NoPermisos, "OK");
                return;
            }

            var file = await CrossMedia.Current.PickPhotoAsync(new PickMediaOptions
            {
                PhotoSize = PhotoSize.Medium,CompressionQuality=30
            });

            if (file == null)
                return;

            byte[] lsBytes;
            using (var memory = new MemoryStream())
            {
                int count = 0;
                file.GetStream().CopyTo(memory);
                lsBytes = memory.ToArray();

                while (count < 10)
                {
                    if (lsBytes.LongCount() == 0)
                    {
                        file.GetStream().CopyTo(memory);
                        lsBytes = memory.ToArray();
                        await Task.Delay(1000);
                    }
                    count++;
                }
            }
            System.IO.Stream imageStream = new System.IO.MemoryStream(lsBytes);
            ImageSource image = ImageSource.FromStream(() => imageStream);

            if (Antecedentes == null)
                return;
            switch (numeroImagen)
            {
                case 1:
                    Antecedentes.FotoCovid19UrlComprobantePrueba = lsBytes;
                    Image1 = image;
                    break;
                case 2:
                    Antecedentes.FotoCovid19UrlComprobantePruebaAnticuerpos = lsBytes;
                    Image2 = image;
                    break;
            }
            RaisePropertyChanged("Antecedentes");
        }

        public async Task Buscar()
        {
            IsLoading = true;
            var model = new AntecedentesPatologicosModel();
            var result = await model.GetAsync();
            Xamarin.Forms.Device.BeginInvokeOnMainThread(async () =>
            {
                if (result.Error)
                    await Application.Current.MainPage.DisplayAlert("Error", result.ErrorDescription, "OK");
                else
                {
                    // Blank list fields become "[]": a null TraumaticosJson, for example, ends as
                    // "[]", while an existing array text is kept.
                    if (string.IsNullOrWhiteSpace(result.Result.CancerJson))
                        result.Result.CancerJson = "[]";

                    if (string.IsNullOrWhiteSpace(result.Result.AutoinmuneJson))
                        result.Result.AutoinmuneJson = "[]";

                    if (string.IsNullOrWhiteSpace(result.Result.TraumaticosJson))
                        result.Result.TraumaticosJson = "[]";

                    if (string.IsNullOrWhiteSpace(result.Result.QuirurgicosJson))
                        result.Result.QuirurgicosJson = "[]";

                    Antecedentes = result.Result;
                }

                IsLoading = false;
            });
        }

        public async Task Guardar()
        {
            IsLoading = true;
            var model = new AntecedentesPatologicosModel();
            var result = await model.PostAsync(Antecedentes);
            if (result.Error)
                await Application.Current.MainPage.DisplayAlert("Error", result.ErrorDescription, "OK");
            else
            {
                await Application.Current.MainPage.DisplayAlert("Info", AppResources.GuardadoExito, "OK");
                RaisePropertyChanged("Close");
            }
            IsLoading = false;
        }

        #endregion
        #region Commandos

        public RelayCommand TakePictureCommand
        {
            get => new RelayCommand(async () =>
            {
                // The answer is compared with the same resource strings shown as options, so
                // localized labels still match; Cancelar or dismissing the sheet matches neither
                // and does nothing.
                string[] opciones = new string[] { AppResources.Camara, AppResources.Galeria };
                string answer = "";
                answer = await Application.Current.MainPage.DisplayActionSheet(AppResources.ComoDeseaContinuar, AppResources.Cancelar, null, opciones);
                if (answer == AppResources.Camara)
                    await TakePicture(1);
                else if (answer== AppResources.Galeria)
                    await PickPicture(1);
            });
        }

        /// <summary>
        /// Same flow as TakePictureCommand, but the chosen photo goes to slot 2.
        /// </summary>
        public RelayCommand TakePictureCommand2
        {
            get => new RelayCommand(async () => { 
                string[] opciones = new string[] { AppResources.Camara, AppResources.Galeria };
                string answer = "";
                answer = await Application.Current.MainPage.DisplayActionSheet(AppResources.ComoDeseaContinuar, AppResources.Cancelar, null, opciones);
                if (answer == AppResources.Camara)
                    await TakePicture(2);
                else if (answer == AppResources.Galeria)
                    await PickPicture(2);
            });
        }

        public RelayCommand GuardarCommand
        {
            get => new RelayCommand(async () => { await Guardar(); });
        }

        #endregion
    }
}
