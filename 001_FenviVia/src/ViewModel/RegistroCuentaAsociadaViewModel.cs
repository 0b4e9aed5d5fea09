/*
 * Backs a form that registers an associated account. It holds the SignUpUser being filled in, lets
 * the user attach a photo from camera or gallery, validates name and phone, and posts the user
 * through CuentasAsociadasModel. The photo methods write the bytes to User.Foto and a preview to
 * Image, so Guardar posts whichever photo was chosen last. Phone validation uses libphonenumber
 * with the region taken from SelectCodigo, so SelectCodigo must be set whenever both country code
 * and phone are given. On success the credentials go to Settings and Close turns true.
 */
using FenviVia.Entities;
using FenviVia.Models;
using FenviVia.Resources;
using GalaSoft.MvvmLight.Command;
using Newtonsoft.Json.Linq;
using Plugin.Media;
using Plugin.Media.Abstractions;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace FenviVia.ViewModel
{
    public class RegistroCuentaAsociadaViewModel : VellaroViewModelBase
    {
        /// <summary>
        /// Set true only after a successful save; it is the signal that the form may close.
        /// </summary>
        private bool _close;
        private SignUpUser _user;
        private ImageSource _image;
        /// <summary>
        /// Stays false until TakePicture or PickPicture stores a photo.
        /// </summary>
        private bool _checkPicture;
        private List<CodigoPais> _itemsCodigoPais;
        private List<string> _itemsCodigoPaisNombre;
        /// <summary>
        /// Guardar expects this text to hold the ISO region code after a ':' and uses the part
        /// following it.
        /// </summary>
        private string _SelectCodigo;
        public bool Close
        {
            get
            {
                return _close;
            }
            set
            {
                _close = value;
                RaisePropertyChanged("Close");
            }
        }

        public SignUpUser User
        {
            get
            {
                return _user;
            }
            set
            {
                _user = value;
                RaisePropertyChanged("User");
            }
        }

        public ImageSource Image
        {
            get
            {
                return _image;
            }
            set
            {
                _image = value;
                RaisePropertyChanged("Image");
            }
        }

        public bool CheckPicture
        {
            get
            {
                return _checkPicture;
            }
            set
            {
                _checkPicture = value;
                RaisePropertyChanged("CheckPicture");
            }
        }

        public List<CodigoPais> ItemsCodigoPais
        {
            get
            {
                return _itemsCodigoPais;
            }
            set
            {
                _itemsCodigoPais = value;
                RaisePropertyChanged("ItemsCodigoPais");
            }
        }
        public List<string> ItemsCodigoPaisNombre
        {
            get
            {
                return _itemsCodigoPaisNombre;
            }
            set
            {
                _itemsCodigoPaisNombre = value;
                RaisePropertyChanged("ItemsCodigoPaisNombre");
            }
        }

        public string SelectCodigo
        {
            get
            {
                return _SelectCodigo;
            }
            set
            {
                _SelectCodigo = value;
                RaisePropertyChanged("SelectCodigo");
            }
        }


        public int IdCliente { get; set; }


        public RegistroCuentaAsociadaViewModel()
        {
            IsLoading = false;
            CheckPicture = false;
            User = new SignUpUser();
            // The birth date starts at today, so an untouched date field carries the current date
            // into the post.
            User.FechaNacimiento = DateTime.Today;
        }

        public async Task TakePicture()
        {
            // Initialize must finish before the availability flags below are read.
            await CrossMedia.Current.Initialize();
            if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
            {
                await Application.Current.MainPage.DisplayAlert("Error", AppResources.NoCamara, "OK");
                return;
            }
            // Uses the front camera at small size and quality 90, and does not save the photo to
            // the album.
            Plugin.Media.Abstractions.MediaFile file = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions
            {
                SaveToAlbum = false,
                DefaultCamera = CameraDevice.Front,
                CompressionQuality = 90,
                PhotoSize = PhotoSize.Small,
            });
            // A null file means nothing was captured, and the form is left unchanged.
            if (file == null)
            {
                return;
            }
            byte[] foto;
            using (var memoryStream = new MemoryStream())
            {
                // If the first copy yields no bytes, the stream is copied again and one second
                // passes on each of up to ten passes. Once bytes are present, the remaining passes
                // do nothing, so the wait is at most about ten seconds.
                var tries = 0;
                file.GetStream().CopyTo(memoryStream);
                foto = memoryStream.ToArray();
                while (tries < 10)
                {
                    if (foto.Count() == 0)
                    {
                        file.GetStream().CopyTo(memoryStream);
                        foto = memoryStream.ToArray();
                        await Task.Delay(1000);
                    }
                    tries++;
                }
            }
            // User.Foto gets the bytes that Guardar will post, Image gets a preview read from a
            // stream over the same bytes, and CheckPicture marks that a photo exists.
            User.Foto = foto;
            Stream imgarrt = new MemoryStream(foto);
            var img = ImageSource.FromStream(() => imgarrt);
            Image = img;
            CheckPicture = true;
        }

        public async Task PickPicture()
        {
            await CrossMedia.Current.Initialize();
            // Gallery picking only needs IsPickPhotoSupported; when it is false the user sees the
            // NoPermisos message.
            if (!CrossMedia.Current.IsPickPhotoSupported)
            {
                await Application.Current.MainPage.DisplayAlert("Error", AppResources.NoPermisos, "OK");
                return;
            }

            // Medium size at quality 30, lower than the camera path's 90. A null file from a
            // cancelled pick leaves the form unchanged.
            Plugin.Media.Abstractions.MediaFile file = await CrossMedia.Current.PickPhotoAsync(new PickMediaOptions
            {
                PhotoSize = PhotoSize.Medium,
                CompressionQuality = 30,
            });
            if (file == null)
            {
                return;
            }
            byte[] foto;
            using (var memoryStream = new MemoryStream())
            {
                // The same empty-stream retry as TakePicture: up to ten re-copies, one second
                // apart.
                var tries = 0;
                file.GetStream().CopyTo(memoryStream);
                foto = memoryStream.ToArray();
                while (tries < 10)
                {
                    if (foto.Count() == 0)
                    {
                        file.GetStream().CopyTo(memoryStream);
                        foto = memoryStream.ToArray();
                        await Task.Delay(1000);
                    }
                    tries++;
                }
            }
            User.Foto = foto;
            Stream imgarrt = new MemoryStream(foto);
            var img = ImageSource.FromStream(() => imgarrt);
            Image = img;
            CheckPicture = true;
        }

        public async Task Guardar()
        {
            // Only Nombres and ApellidoPaterno are required here, checked in that order, and the
            // first alert stops the save.
            if (string.IsNullOrWhiteSpace(User.Nombres))
            {
                await Application.Current.MainPage.DisplayAlert("Error", AppResources.NombreObligatorio, "OK");
                return;
            }
            if (string.IsNullOrWhiteSpace(User.ApellidoPaterno))
            {
                await Application.Current.MainPage.DisplayAlert("Error", AppResources.ApellidoObligatorio, "OK");
                return;
            }
            // Id is set to 1 on every save, before posting.
            User.Id = 1;
            // The phone is validated only when both parts are non-null. Only null counts as
            // missing, so an empty string goes through the parsing checks below like any other
            // number.
            if (User.CountryCode != null && User.TelefonoMovil != null)
            { 
                var phoneNumberUtil = PhoneNumbers.PhoneNumberUtil.GetInstance();
                // Throws when SelectCodigo is null or has no ':'. For example, "Mexico : mx" gives
                // " mx", which is trimmed and upper-cased to "MX".
                string[] isocode = SelectCodigo.Split(':');
                string IsoCountryCode = isocode[1].Trim().ToUpper();
                // Example: CountryCode "52" and phone "5512345678" join to "525512345678", which
                // has no '+', so it is rebuilt as "+525512345678". With CountryCode "+52", the
                // first join is kept as it is.
                string e164PhoneNumber = User.CountryCode + User.TelefonoMovil;
                if (!e164PhoneNumber.Contains("+"))
                {
                    e164PhoneNumber = string.Format("+{0}{1}", User.CountryCode, User.TelefonoMovil);
                }
                PhoneNumbers.PhoneNumber phoneNumber22;
                try
                {
                    // A leading '+' makes the parser take the country from the number itself; the
                    // region matters only when the string does not start with '+'.
                    phoneNumber22 = phoneNumberUtil.Parse(e164PhoneNumber, IsoCountryCode);
                }
                catch (PhoneNumbers.NumberParseException)
                {
                    await Application.Current.MainPage.DisplayAlert("Error", AppResources.NumeroNoValido, "OK");
                    return;
                }
                // A number that parses can still be invalid for its country, for example because
                // its length is wrong, and it is rejected with the same message.
                bool isValid2 = phoneNumberUtil.IsValidNumber(phoneNumber22);
                PhoneNumbers.PhoneNumber phoneNumber2w = phoneNumberUtil.GetExampleNumber(IsoCountryCode);
                PhoneNumbers.PhoneNumber phoneNumber22w = phoneNumberUtil.GetExampleNumber("+52");
                if (!isValid2)
                {
                    await Application.Current.MainPage.DisplayAlert("Error", AppResources.NumeroNoValido, "OK");
                    return;
                }
                
                // The '+' is removed before posting, so "+52" is sent as "52"; a code with no '+'
                // is sent unchanged.
                if (User.CountryCode.Contains("+"))
                {
                    User.CountryCode = User.CountryCode.ToString().Split('+')[1].Trim();
                }
            }
            else
            {
                // This branch is reached when either part is null. A missing country code is
                // reported before a missing phone.
                if (User.CountryCode == null)
                {
                    await Application.Current.MainPage.DisplayAlert("Error", AppResources.SeleccionarCodigo, "OK");
                    return;
                }
                if (User.TelefonoMovil == null)
                {
                    await Application.Current.MainPage.DisplayAlert("Error", AppResources.ElTelefononopuedequedarvacio, "OK");
                    return;
                }
            }
            // IsLoading is set only after every check has passed, so the alerts above never leave
            // the loading state on.
            IsLoading = true;
            var model = new CuentasAsociadasModel();
            var result = await model.PostAsync(User);
            if (result.Error)
            {
                await Application.Current.MainPage.DisplayAlert("Error", result.ErrorDescription, "OK");
            }
            else
            {
                // On success the new account's email and password become the stored login, and
                // Registrado marks that registration is done.
                Settings.Registrado = true;
                Settings.User = User.Correo;
                Settings.Password = User.Password;
                // The server's ErrorDescription text is shown as the success message, under the
                // Correcto title.
                await Application.Current.MainPage.DisplayAlert(AppResources.Correcto, result.ErrorDescription, "OK");
                Close = true;
            }
            IsLoading = false;
        }

        public RelayCommand TakePictureCommand
        {
            get
            {
                return new RelayCommand(async () =>
                {
                    string[] opciones = new string[] { AppResources.Camara, AppResources.Galeria};
                    string answer = "";
                    // Cancel, or any answer other than the two options, does nothing; null means
                    // the sheet has no destructive button.
                    answer = await Application.Current.MainPage.DisplayActionSheet(AppResources.ComoDeseaContinuar, AppResources.Cancelar, null, opciones);
                    if (answer == AppResources.Camara)
                    {
                        await TakePicture();
                    }
                    else if (answer == AppResources.Galeria)
                    {
                        await PickPicture();
                    }
                });
            }
        }

        public RelayCommand GuardarCommand
        {
            get
            {
                // The getter returns a new command on each read, and the command only forwards to
                // Guardar.
                return new RelayCommand(async () =>
                {
                    await Guardar();
                });
            }
        }
    }
}
