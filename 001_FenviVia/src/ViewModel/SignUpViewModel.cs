/*
 * Collects a new user's sign-up data in User, optionally attaches a photo, validates the form and
 * posts it through SignUpModel. TakePictureCommand asks for a source and routes to TakePicture or
 * PickPicture, which both read the chosen file into bytes for User.Foto and build a preview in
 * Image. RegistrarseCommand runs Registrarse, which stops at the first failed check with an alert,
 * in this order: given name, first surname, accepted terms, phone number against the selected
 * country, then matching passwords. On success it stores the login in Settings and sets Close.
 */
using FenviVia.Entities;
using FenviVia.Models;
using FenviVia.Resources;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using PhoneNumbers;
using Plugin.Media;
using Plugin.Media.Abstractions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace FenviVia.ViewModel
{
    public class SignUpViewModel : VellaroViewModelBase
    {
        /// <summary>
        /// Set to true only after a successful registration.
        /// </summary>
        bool _close;
        SignUpUser _user;
        ImageSource _image;
        /// <summary>
        /// Becomes true once a photo has been read into User.Foto and Image.
        /// </summary>
        bool _checkPicture;

        List<CodigoPais> _itemsCodigoPais;
        List<string> _itemsCodigoPaisNombre;
        string _SelectCodigo;
        

        /// <summary>
        /// Plain property with no change notification; Registrarse refuses to continue while it is
        /// false.
        /// </summary>
        public bool AceptoTerminos { get; set; }
        public bool Close { get => _close; set { _close = value; RaisePropertyChanged(nameof(Close)); } }
        public SignUpUser User { get => _user; set { _user = value; RaisePropertyChanged(nameof(User)); } }
        public ImageSource Image { get => _image; set { _image = value; RaisePropertyChanged(nameof(Image)); } }
        public bool CheckPicture { get => _checkPicture; set { _checkPicture = value; RaisePropertyChanged(nameof(CheckPicture)); } }
        public List<CodigoPais> ItemsCodigoPais { get => _itemsCodigoPais; set { _itemsCodigoPais = value; RaisePropertyChanged(nameof(ItemsCodigoPais)); } }
        public List<string> ItemsCodigoPaisNombre { get => _itemsCodigoPaisNombre; set { _itemsCodigoPaisNombre = value; RaisePropertyChanged(nameof(ItemsCodigoPaisNombre)); } }
        public string SelectCodigo { get => _SelectCodigo; set { _SelectCodigo = value; RaisePropertyChanged(nameof(SelectCodigo)); } }
        public int IdCliente { get; set; }
        public SignUpViewModel()
        {
            IsLoading = false;
            CheckPicture = false;
            User = new SignUpUser();
            // The birth date starts at today so the date field holds a value.
            User.FechaNacimiento = DateTime.Today;
        }
        

        /// <summary>
        /// A new command object is built each time this property is read. Cancel matches neither
        /// option, so nothing happens.
        /// </summary>
        public RelayCommand TakePictureCommand => new RelayCommand(async () =>
        {
            string[] opciones = { AppResources.Camara, AppResources.Galeria };
            string answer = "";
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

        public async Task TakePicture()
        {
            // Initialize has to finish before the camera flags are read.
            await CrossMedia.Current.Initialize();

            if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
            {
                await Application.Current.MainPage.DisplayAlert("Error", AppResources.NoCamara, "OK");
                return;
            }

            var file = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions()
            {
                SaveToAlbum = false,
                DefaultCamera = CameraDevice.Front,
                CompressionQuality = 90,
                PhotoSize = PhotoSize.Small
            });

            // A null file means no photo was returned; the form is left unchanged.
            if (file == null)
            {
                return;
            }
            byte[] ret;

            using (var memoryStream = new System.IO.MemoryStream())
            {
                int count = 0;
                file.GetStream().CopyTo(memoryStream);
                ret = memoryStream.ToArray();

                // If the first copy gave zero bytes, the stream is copied again, up to ten times,
                // with a one-second pause after each empty attempt. Once bytes arrive the
                // remaining turns do nothing. An image that is still empty after ten tries is
                // stored as it is.
                while (count < 10)
                {
                    if (ret.Count() == 0)
                    {
                        file.GetStream().CopyTo(memoryStream);
                        ret = memoryStream.ToArray();

                        await Task.Delay(1000);
                    }
                    count++;
                }
            }

            User.Foto = ret;

            // The preview reads from its own stream over the same bytes, and the lambda returns
            // that one stream object each time it is called.
            var stream = new System.IO.MemoryStream(ret);

            Image = ImageSource.FromStream(() => stream);
            CheckPicture = true;
        }

        /// <summary>
        /// Works like TakePicture, but picks from the gallery at medium size and quality 30, and
        /// shows the permissions message when picking is unsupported.
        /// </summary>
        public async Task PickPicture()
        {
            await CrossMedia.Current.Initialize();

            if (!CrossMedia.Current.IsPickPhotoSupported)
            {
                await Application.Current.MainPage.DisplayAlert("Error", AppResources.NoPermisos, "OK");
                return;
            }

            var file = await CrossMedia.Current.PickPhotoAsync(new PickMediaOptions
            {
                PhotoSize = PhotoSize.Medium,
                CompressionQuality = 30
            });

            if (file == null)
            {
                return;
            }

            byte[] ret;
            
            using (var memoryStream = new System.IO.MemoryStream())
            {
                int count = 0;
                file.GetStream().CopyTo(memoryStream);
                ret = memoryStream.ToArray();

                while (count < 10)
                {
                    if (ret.Count() == 0)
                    {
                        file.GetStream().CopyTo(memoryStream);
                        ret = memoryStream.ToArray();

                        await Task.Delay(1000);
                    }
                    count++;
                }
            }

            User.Foto = ret;
                
                var stream = new System.IO.MemoryStream(ret);

                Image = ImageSource.FromStream(() => stream);
                CheckPicture = true;
            
        }

        public RelayCommand RegistrarseCommand => new RelayCommand(async () =>
        {
            await Registrarse();
        });

        public async Task Registrarse()
        {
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

            if (!AceptoTerminos)
            {
                await Application.Current.MainPage.DisplayAlert(AppResources.Información, AppResources.DebeAceptarTerminosYCondiciones, "OK");
                return;
            }

            // The phone is checked only when both the country code and number are set; otherwise
            // the branch below reports whichever is missing (a cleared number field is empty, not null).
            if (User.CountryCode != null && !string.IsNullOrEmpty(User.TelefonoMovil))
            {

                PhoneNumbers.PhoneNumberUtil phoneNumberUtil = PhoneNumbers.PhoneNumberUtil.GetInstance();

                // SelectCodigo must hold a ':' followed by the region. For example, "Country : mx"
                // gives "MX". A value without ':' makes isocode[1] throw.
                var isocode = SelectCodigo.Split(':');
                string isoUpper = isocode[1].Trim().ToUpper();
                // Code and number are joined, and a '+' is added in front when neither had one.
                // For example, code "1" and number "2025550123" give "+12025550123".
                string e164PhoneNumber = User.CountryCode + User.TelefonoMovil;

                if (!e164PhoneNumber.Contains("+"))
                {
                    e164PhoneNumber = string.Format("+{0}{1}", User.CountryCode, User.TelefonoMovil);
                }

                //Number parsed from string
                PhoneNumber underTest1;
                try
                {
                    // Parse throws NumberParseException on text it cannot read, and that case is
                    // reported the same way as an invalid number.
                    underTest1 = phoneNumberUtil.Parse(e164PhoneNumber, isoUpper);
                }
                catch (NumberParseException)
                {
                    await Application.Current.MainPage.DisplayAlert("Error", AppResources.NumeroNoValido, "OK");
                    return;
                }

                // IsValidNumber checks the parsed number against the numbering rules of its
                // region; any failing result stops the sign-up.
                bool isValidNumber1New = phoneNumberUtil.IsValidNumber(underTest1);

                PhoneNumber phoneNumber2 = phoneNumberUtil.GetExampleNumber(isoUpper);
                PhoneNumber phoneNumber2x = phoneNumberUtil.GetExampleNumber("+52");

                if (!isValidNumber1New)
                {
                    await Application.Current.MainPage.DisplayAlert("Error", AppResources.NumeroNoValido, "OK");
                    return;
                }
                if (User.CountryCode.Contains("+"))
                {
                    // A code stored as "+1" is cut to "1" before posting, so the request carries
                    // the code without the plus sign.
                    User.CountryCode = User.CountryCode.ToString().Split('+')[1].Trim();
                }
            }
            else
            {
                if (User.CountryCode == null)
                {
                    await Application.Current.MainPage.DisplayAlert("Error", AppResources.SeleccionarCodigo, "OK");
                    return;
                }
                else if (string.IsNullOrEmpty(User.TelefonoMovil))
                {
                    await Application.Current.MainPage.DisplayAlert("Error", AppResources.ElTelefononopuedequedarvacio, "OK");
                    return;
                }
            }

            //Validar conrtaseña igual confirmar password

            if (User.Password != User.ConfirmPassword)
            {
                await Application.Current.MainPage.DisplayAlert(AppResources.Información, AppResources.LasContraseñasNoCoinciden, "OK");
                return;
            }

            // Only reached after every check passed. Passwords are compared with string equality,
            // so two empty or two null values count as matching.
            IsLoading = true;
            SignUpModel model = new SignUpModel();
            var rootObject = await model.PostAsync(User);

            if (rootObject.Error)
            {
                await Application.Current.MainPage.DisplayAlert("Error", rootObject.ErrorDescription, "OK");
            }
            else
            {
                // On success the reply's ErrorDescription text is saved as Settings.User and shown
                // after the success message, and the typed password is saved with it.
                Settings.Registrado = true;
                Settings.User = rootObject.ErrorDescription;
                Settings.Password = User.Password;

                await Application.Current.MainPage.DisplayAlert(AppResources.Correcto, AppResources.RegistroCorrecto + " " + rootObject.ErrorDescription, "OK");

                // Set only after the success alert has been dismissed.
                Close = true;
            }

            // Cleared on both outcomes of the request; validation failures return earlier, before
            // IsLoading was set.
            IsLoading = false;


        }
    }
}
