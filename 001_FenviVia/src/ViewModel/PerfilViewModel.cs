/*
 * Loads the signed-in user's profile for editing, lets the user attach a photo from the camera or
 * gallery, and validates and posts the edited profile back. The constructor fills the
 * marital-status choices and the country list from an embedded countries.json, then starts Buscar,
 * which fetches the profile and, on the main thread, derives the phone-code picker strings, the
 * state list and the gender flags from it. Guardar reads the same User object and the three picker
 * strings, checks required fields and phone numbers in a fixed order, and stops at the first
 * failure with an alert. Country, PaisesList, Estado and EstadosList are the shapes the embedded
 * JSON files are deserialized into.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Xamarin.Forms;
using System.Threading.Tasks;
using FenviVia.Models;
using FenviVia.Entities;
using GalaSoft.MvvmLight.Command;
using System.IO;
using System.Reflection;
using PhoneNumbers;
using Newtonsoft.Json;

namespace FenviVia.ViewModel
{
    /// <summary>
    /// Bindable state for the profile page: every public property raises a change notification in
    /// its setter, so the page refreshes when Buscar or the photo methods replace a value.
    /// </summary>
    public class PerfilViewModel : VellaroViewModelBase
    {
        /// <summary>
        /// The name the page listens for; it is raised when the page should react.
        /// </summary>
        public bool Close { get; set; }

        /// <summary>
        /// Picker text for the mobile phone's country code, in the form "+" dialCode "     -" name
        /// " : " iso2. Guardar splits it on ':' to get the ISO region, so it must hold that form
        /// before a mobile number is validated.
        /// </summary>
        string _SelectCodigo = null;
        public string SelectCodigo
        {
            get { return _SelectCodigo; }
            set { _SelectCodigo = value; RaisePropertyChanged(() => SelectCodigo); }
        }
        string _selectedCodigoContactoEmergencia = null;
        public string SelectedCodigoContactoEmergencia
        {
            get { return _selectedCodigoContactoEmergencia; }
            set { _selectedCodigoContactoEmergencia = value; RaisePropertyChanged(() => SelectedCodigoContactoEmergencia); }
        }
        string _selectedCodigoMedicoCabecera = null;
        public string SelectedCodigoMedicoCabecera
        {
            get { return _selectedCodigoMedicoCabecera; }
            set { _selectedCodigoMedicoCabecera = value; RaisePropertyChanged(() => SelectedCodigoMedicoCabecera); }
        }

        /// <summary>
        /// The profile being edited. Buscar replaces it with the server result, and Guardar
        /// validates and posts this same instance.
        /// </summary>
        ProfileUser _user;
        public ProfileUser User
        {
            get { return _user; }
            set { _user = value; RaisePropertyChanged(() => User); }
        }
        /// <summary>
        /// Masculino and Femenino are only ever set to true, by Buscar, from User.Genero.
        /// </summary>
        bool _masculino;
        public bool Masculino
        {
            get { return _masculino; }
            set { _masculino = value; RaisePropertyChanged(() => Masculino); }
        }

        bool _femenino;
        public bool Femenino
        {
            get { return _femenino; }
            set { _femenino = value; RaisePropertyChanged(() => Femenino); }
        }

        ImageSource _image;
        public ImageSource Image
        {
            get { return _image; }
            set { _image = value; RaisePropertyChanged(() => Image); }
        }
 
        List<string> _itemsCodigoPaisNombre = null;
        public List<string> ItemsCodigoPaisNombre
        {
            get { return _itemsCodigoPaisNombre; }
            set { _itemsCodigoPaisNombre = value; RaisePropertyChanged(() => ItemsCodigoPaisNombre); }
        }

        List<string> _countrysList = null;
        public List<string> CountrysList
        {
            get { return _countrysList; }
            set { _countrysList = value; RaisePropertyChanged(() => CountrysList); }
        }

         List<string> _itemsEstadoCivil = null;
        public List<string> ItemsEstadoCivil
        {
            get { return _itemsEstadoCivil; }
            set { _itemsEstadoCivil = value; RaisePropertyChanged(() => ItemsEstadoCivil); }
        }

        /// <summary>
        /// Filled by GetJsonDataPaises from the embedded countries.json.
        /// </summary>
        List<Country> countries;
        public List<Country> Countries
        {
            get { return this.countries; }
            set { this.countries = value;RaisePropertyChanged(() => Countries); }
        }

        /// <summary>
        /// States for the selected country, sorted by name; replaced by GetJsonDataEstados or
        /// GetJsonDataEstadosNombre.
        /// </summary>
        List<Estado> states;
        public List<Estado> States
        {
            get { return this.states; }
            set { this.states = value;RaisePropertyChanged(() => States); }
        }

        /// <summary>
        /// ObjContactList holds the countries deserialized at construction; ObjContactList1 is
        /// refilled on each GetJsonDataEstadosNombre call.
        /// </summary>
        PaisesList ObjContactList = new PaisesList();
        PaisesList ObjContactList1 = new PaisesList();

        /// <summary>
        /// Sets up an empty User and the picker sources first, so bindings have values before the
        /// server answers.
        /// </summary>
        public PerfilViewModel()
        {
            User = new ProfileUser();
            Pais paisesModel = new Pais();
            CountrysList = paisesModel.GetPaises();
            RaisePropertyChanged(() => CountrysList);
            ItemsEstadoCivil = new List<string>();
            ItemsEstadoCivil.Add(Resources.AppResources.SolteroA);
            ItemsEstadoCivil.Add(Resources.AppResources.CasadoA);


            GetJsonDataPaises();
            // Buscar is started without being awaited, so the constructor returns while the
            // request is still running and the fields fill in later on the main thread.
            Buscar();
        }




        /// <summary>
        /// Fetches the profile through PerfilModel, then applies it on the main thread. On error
        /// only an alert is shown and User keeps its previous value; IsLoading is cleared in both
        /// cases.
        /// </summary>
        public async Task Buscar()
        {
            IsLoading = true;
            PerfilModel model = new PerfilModel();
            RootObject<ProfileUser> result = await model.GetAsync();
            // Property changes feed the page's bindings, so the result is applied inside a
            // main-thread callback; Buscar's task completes once the callback is queued, not when
            // it has run.
            Device.BeginInvokeOnMainThread(async () =>
            {
               

                if (result.Error)
                {

                    await Application.Current.MainPage.DisplayAlert("Error", result.ErrorDescription, "OK");

                }
                else
                {
                  
                    User = result.Result;
                
                   
                    // Loads the states of the saved country by name so the state picker holds the
                    // matching entries.
                    if(result.Result.Pais != null)
                    {
                        GetJsonDataEstadosNombre(result.Result.Pais);
                    }

                    if (User.CountryCode != null)
                    {
                        CodigoPaisTel codigopaisModel = new CodigoPaisTel();
                        // Rebuilds the picker string for each entry and keeps the first one
                        // containing "+" plus the stored code; for dialCode "52" and iso2 "mx" the
                        // string is "+52     -<name> : mx", later split by Guardar into region
                        // "MX". No match leaves the property null.
                        SelectCodigo = codigopaisModel.GetCodigoPais().Select(x => "+" + x.dialCode + "     -" + x.Nombre + " : " + x.iso2).FirstOrDefault(y => y.Contains(string.Format("+{0}", User.CountryCode)));
                    }
                    if (User.CountryCodeContactoEmergencia != null)
                    {
                        CodigoPaisTel codigopaisModel = new CodigoPaisTel();
                        SelectedCodigoContactoEmergencia = codigopaisModel.GetCodigoPais().Select(x => "+" + x.dialCode + "     -" + x.Nombre + " : " + x.iso2).FirstOrDefault(y => y.Contains(string.Format("+{0}", User.CountryCodeContactoEmergencia)));
                    }
                    if (User.CountryCodeMedicoCabecera != null)
                    {
                        CodigoPaisTel codigopaisModel = new CodigoPaisTel();
                        SelectedCodigoMedicoCabecera = codigopaisModel.GetCodigoPais().Select(x => "+" + x.dialCode + "     -" + x.Nombre + " : " + x.iso2).FirstOrDefault(y => y.Contains(string.Format("+{0}", User.CountryCodeMedicoCabecera)));
                    }
                    // A missing birth date is shown as today, so the date picker has a value and
                    // Guardar's null check passes unless the date is cleared again.
                    if (User.FechaNacimiento == null) User.FechaNacimiento = DateTime.Today;


                    // Genero values other than "F" or "M" leave both flags as they were.
                    if (User.Genero == "F")
                    {
                        Femenino = true;
                    }
                    if (User.Genero == "M")
                    {
                        Masculino = true;
                    }
                }

                IsLoading = false;                


            });



        }


        /// <summary>
        /// Takes a photo with the rear camera and stores its bytes in User.Foto and a preview in
        /// Image. Returns with an alert when there is no camera or capture is not supported, and
        /// silently when the user cancels.
        /// </summary>
        public async Task TakePicture()
        {

            await CrossMedia.Current.Initialize();
            if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
            {
                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Error", Resources.AppResources.NoCamara, "OK");
                return;
            }

            // Quality 30 and medium size keep the byte array small before it is put into User.Foto
            // and posted by Guardar.
            var file = await CrossMedia.Current.TakePhotoAsync(new Plugin.Media.Abstractions.StoreCameraMediaOptions
            {
                SaveToAlbum = false,
                DefaultCamera = CameraDevice.Rear,
                CompressionQuality = 30,
                PhotoSize = PhotoSize.Medium


            });
           

            if (file == null)
                return;

            

            var imagenByteArray = new byte[] { };

            using (MemoryStream memoryStream = new MemoryStream())
            {


                // Up to ten loop passes; a pass re-reads the rotated stream and waits one second
                // only while the bytes read so far are empty, so a non-empty first read leaves the
                // loop without delay.
                int intentos = 0;

                file.GetStreamWithImageRotatedForExternalStorage().CopyTo(memoryStream);
                imagenByteArray = memoryStream.ToArray();
                while (intentos < 10)
                {
                    if (imagenByteArray.Count() == 0)
                    {
                        file.GetStreamWithImageRotatedForExternalStorage().CopyTo(memoryStream);
                        imagenByteArray = memoryStream.ToArray();
                        await Task.Delay(1000);
                    }                   

                    
                    intentos += 1;
                }

            }
            
            // If every read came back empty, User.Foto is an empty array.
            User.Foto = imagenByteArray;

            // The preview keeps its own MemoryStream over the bytes; the factory hands back that
            // same stream each time the image source asks for it.
            var stream = new MemoryStream(imagenByteArray);
            var image = ImageSource.FromStream(() => stream);
            Image = image;



        }

        /// <summary>
        /// Same flow as TakePicture but from the gallery: alert when picking is unsupported, silent
        /// return on cancel, then the same up-to-ten retry read into User.Foto and Image.
        /// </summary>
        public async Task PickPicture()
        {
            await CrossMedia.Current.Initialize();
            if (!CrossMedia.Current.IsPickPhotoSupported)
            {
                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Error", Resources.AppResources.NoPermisos, "OK");
                return;
            }

            var file = await CrossMedia.Current.PickPhotoAsync(new PickMediaOptions { PhotoSize = PhotoSize.Medium, CompressionQuality = 30 });

            if (file == null)
                return;

            var imagenByteArray = new byte[] { };

            using (MemoryStream memoryStream = new MemoryStream())
            {

                int intentos = 0;

                file.GetStreamWithImageRotatedForExternalStorage().CopyTo(memoryStream);
                imagenByteArray = memoryStream.ToArray();
                while (intentos < 10)
                {
                    if (imagenByteArray.Count() == 0)
                    {
                        file.GetStreamWithImageRotatedForExternalStorage().CopyTo(memoryStream);
                        imagenByteArray = memoryStream.ToArray();
                        await Task.Delay(1000);
                    }
                    
                    intentos += 1;
                }

            }

            User.Foto = imagenByteArray;
            

            var stream = new MemoryStream(imagenByteArray);
            var image = ImageSource.FromStream(() => stream);
            Image = image;



        }

        /// <summary>
        /// A number too short or too malformed to parse counts as not valid.
        /// </summary>
        static bool EsNumeroValido(PhoneNumberUtil phoneNumberUtil, string e164PhoneNumber, string isoUpper)
        {
            try
            {
                // The number is passed with a leading "+", so libphonenumber takes the region from
                // the country code in the number and isoUpper only serves as the default region.
                return phoneNumberUtil.IsValidNumber(phoneNumberUtil.Parse(e164PhoneNumber, isoUpper));
            }
            catch (NumberParseException)
            {
                return false;
            }
        }

        /// <summary>
        /// Validates User in a fixed order and shows the first failing rule's message; on success
        /// posts it and raises Close. Every early return clears IsLoading itself.
        /// </summary>
        public async Task Guardar()
        {
            IsLoading = true;

            #region Validaciones
            if (string.IsNullOrWhiteSpace(User.Nombres))
            {
                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Error", Resources.AppResources.NombreObligatorio, "OK");
                IsLoading = false;
                return;
            }
            if (string.IsNullOrWhiteSpace(User.ApellidoPaterno))
            {
                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Error", Resources.AppResources.ApellidoObligatorio, "OK");
                IsLoading = false;
                return;
            }
         
            if (User.FechaNacimiento == null)
            {
                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Error", Resources.AppResources.FechaNacimientoObligatorio, "OK");
                IsLoading = false;
                return;
            }
            if (User.Peso == null)
            {
                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Error", Resources.AppResources.PesoObligatorio, "OK");
                IsLoading = false;
                return;
            }
            if (string.IsNullOrWhiteSpace(User.Genero))
            {
                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Error", Resources.AppResources.GeneroObligatorio, "OK");
                IsLoading = false;
                return;
            }
            if (string.IsNullOrWhiteSpace(User.EstadoCivil))
            {
                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Error", Resources.AppResources.EstadoCivilObligatorio, "OK");
                IsLoading = false;
                return;
            }
            if (string.IsNullOrWhiteSpace(User.Ocupacion))
            {
                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Error", Resources.AppResources.OcupacionObligatorio, "OK");
                IsLoading = false;
                return;
            }
            if (string.IsNullOrWhiteSpace(User.NombreContactoEmergencia))
            {
                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Error", Resources.AppResources.ContactoEmergenciaObligatorio, "OK");
                IsLoading = false;
                return;
            }
            // The mobile number is checked only when both code and number are present; the else
            // branch reports which of the two is missing.
            if (User.CountryCode != null && User.TelefonoMovil != null)
            {
                var phoneNumberUtil = PhoneNumberUtil.GetInstance();

                // Needs SelectCodigo in the "... : iso2" form; the text after the colon, trimmed
                // and upper-cased, becomes the region.
                string[] isocode = SelectCodigo.Split(':');

                string isoUpper = isocode[1].Trim().ToUpper();

                // CountryCode may or may not already carry "+": "52" plus "5512345678" becomes
                // "+525512345678", while "+52" plus the number already contains "+" and is kept as
                // is.
                string e164PhoneNumber = User.CountryCode + User.TelefonoMovil;

                if (!e164PhoneNumber.Contains("+"))
                {
                    e164PhoneNumber = string.Format("+{0}{1}", User.CountryCode, User.TelefonoMovil);
                }

                bool isValid = EsNumeroValido(phoneNumberUtil, e164PhoneNumber, isoUpper);

                if (!isValid)
                {
                    await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Error", Resources.AppResources.NumeroNoValido, "OK");
                    IsLoading = false;
                    return;
                }

                // After a valid check the stored code is reduced to digits, "+52" becoming "52",
                // which is the form Buscar searches for.
                if (User.CountryCode.Contains("+"))
                {
                    User.CountryCode = User.CountryCode.ToString().Split('+')[1].Trim();
                }


            }
            else
            {

                if (User.CountryCode == null)
                {
                    await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Error", Resources.AppResources.SeleccionarCodigo, "OK");
                    IsLoading = false;
                    return;
                }
                if (User.TelefonoMovil == null)
                {
                    await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Error", Resources.AppResources.ElTelefononopuedequedarvacio, "OK");
                    IsLoading = false;
                    return;
                }
            }
          

            // The emergency-contact phone is optional: it is validated only when both code and
            // number are filled, using SelectedCodigoContactoEmergencia for the region.
            if (User.CountryCodeContactoEmergencia != null && !string.IsNullOrWhiteSpace(User.TelefonoContactoEmergencia))
            {
                var phoneNumberUtil = PhoneNumberUtil.GetInstance();

                var isocode = SelectedCodigoContactoEmergencia.Split(':');

                var isoUpper = isocode[1].Trim().ToUpper();

                var e164PhoneNumber = User.CountryCodeContactoEmergencia + User.TelefonoContactoEmergencia;

                if (!e164PhoneNumber.Contains("+"))
                {
                    e164PhoneNumber = string.Format("+{0}{1}", User.CountryCodeContactoEmergencia, User.TelefonoContactoEmergencia);
                }

                bool isValid = EsNumeroValido(phoneNumberUtil, e164PhoneNumber, isoUpper);

                if (!isValid)
                {
                    await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Error", Resources.AppResources.NumeroContactoEmergenciaNoValido, "OK");
                    IsLoading = false;
                    return;
                }

                if (User.CountryCodeContactoEmergencia.Contains("+"))
                {
                    User.CountryCodeContactoEmergencia = User.CountryCodeContactoEmergencia.ToString().Split('+')[1].Trim();
                }

            }
            else
            {
                // A number with no code is rejected; a code with no number passes.
                if (User.CountryCodeContactoEmergencia == null && !string.IsNullOrWhiteSpace(User.TelefonoContactoEmergencia))
                {
                    await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Error", Resources.AppResources.SeleccionarCodigoContactoEmergencia, "OK");
                    IsLoading = false;
                    return;
                }
            }
            // Same optional check for the primary-doctor phone, with the region taken from
            // SelectedCodigoMedicoCabecera.
            if (User.CountryCodeMedicoCabecera != null && !string.IsNullOrWhiteSpace(User.TelefonoMedicoCabecera))
            {
                var phoneNumberUtil = PhoneNumberUtil.GetInstance();


                var isocode = SelectedCodigoMedicoCabecera.Split(':');

                var isoUpper = isocode[1].Trim().ToUpper();

                var e164PhoneNumber = User.CountryCodeMedicoCabecera + User.TelefonoMedicoCabecera;

                if (!e164PhoneNumber.Contains("+"))
                {
                    e164PhoneNumber = string.Format("+{0}{1}", User.CountryCodeMedicoCabecera, User.TelefonoMedicoCabecera);
                }

                bool isValid = EsNumeroValido(phoneNumberUtil, e164PhoneNumber, isoUpper);

                if (!isValid)
                {
                    await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Error", Resources.AppResources.NumeroMedicoCabeceraNoValido, "OK");
                    IsLoading = false;
                    return;
                }

                if (User.CountryCodeMedicoCabecera.Contains("+"))
                {
                    User.CountryCodeMedicoCabecera = User.CountryCodeMedicoCabecera.ToString().Split('+')[1].Trim();
                }

            }
            else
            {
                if (User.CountryCodeMedicoCabecera == null && !string.IsNullOrWhiteSpace(User.TelefonoMedicoCabecera))
                {
                    await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Error", Resources.AppResources.SeleccionarCodigoMedicoCabecera, "OK");
                    IsLoading = false;
                    return;
                }
            }

            
            // Height is read as a float; text that doesn't parse leaves 0, which becomes null and
            // skips the check.
            float altura = 0;
            bool tryaltura = float.TryParse(User.Estatura, out altura);
            float? altura1 = null;

            if(altura > 0)
            {
                altura1 = altura;
            }

            // A value above 0 and below 4 is read as metres and rejected so centimetres are
            // entered: "1.75" fails, "175" passes.
            if (altura1 >0 && altura1 <4)
            {
                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Error", Resources.AppResources.CampoEstaturaCm, "OK");
                IsLoading = false;
                return;
            }

            #endregion

            // PostAsync gets the same User instance whose phone codes were stripped of "+" above,
            // even if the post then fails.
            PerfilModel model = new PerfilModel();
            RootObject<long> result = await model.PostAsync(User);

            

            if (result.Error)
            {
                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Error", result.ErrorDescription, "OK");
            }
            else
            {
                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Info", Resources.AppResources.GuardadoExito, "OK");
                // Raises a change for Close without changing its value; the page reacts to the
                // notification.
                RaisePropertyChanged(() => Close);
            }
            IsLoading = false;
        }


        /// <summary>
        /// Reads the embedded resource named "&lt;assembly name&gt;.Views.countries.json" and
        /// publishes its country list as Countries.
        /// </summary>
        private void GetJsonDataPaises()
        {

            var fileName = "countries.json";

            var assembly = typeof(PerfilViewModel).GetTypeInfo().Assembly;
            Stream stream = assembly.GetManifestResourceStream(assembly.GetName().Name + ".Views." + fileName);

            using (var sr = new StreamReader(stream))
            {
                var fileContents = sr.ReadToEnd();
                ObjContactList = JsonConvert.DeserializeObject<PaisesList>(fileContents);

            }

            Countries = ObjContactList.countries;
          

        }

       /// <summary>
       /// Loads all states from the embedded Estados.json and keeps those whose id_country equals
       /// idPais, sorted by name; an unknown id gives an empty list.
       /// </summary>
       public void GetJsonDataEstados(int idPais)
        {

            var fileName = "Estados.json";

            EstadosList ObjEstados = new EstadosList();

            var assembly = typeof(PerfilViewModel).GetTypeInfo().Assembly;
            Stream stream = assembly.GetManifestResourceStream(assembly.GetName().Name + ".Views." + fileName);

            using (var sr = new StreamReader(stream))
            {
                var fileContents = sr.ReadToEnd();
                ObjEstados = JsonConvert.DeserializeObject<EstadosList>(fileContents);

            }

            States = ObjEstados.states.Where(x => x.id_country == idPais).OrderBy(x => x.name).ToList<Estado>();
            

        }

        /// <summary>
        /// Resolves a country name to its id through countries.json, then filters Estados.json by
        /// that id. Both files are read on every call.
        /// </summary>
        public void GetJsonDataEstadosNombre(string pais)
        {

           string fileName = "countries.json";

            var assembly = typeof(PerfilViewModel).GetTypeInfo().Assembly;
            Stream stream = assembly.GetManifestResourceStream(assembly.GetName().Name + ".Views." + fileName);

            using (var sr = new StreamReader(stream))
            {
                var fileContents = sr.ReadToEnd();
                ObjContactList1 = JsonConvert.DeserializeObject<PaisesList>(fileContents);

            }

            // The name must match exactly; no match gives null and leaves States as it was.
            Country _pais_ = ObjContactList1.countries.FirstOrDefault(x => x.name == pais);

            fileName = "Estados.json";

            EstadosList ObjEstados = new EstadosList();

             assembly = typeof(PerfilViewModel).GetTypeInfo().Assembly;
             stream = assembly.GetManifestResourceStream(assembly.GetName().Name + ".Views." + fileName);

            using (var sr = new StreamReader(stream))
            {
                var fileContents = sr.ReadToEnd();
                ObjEstados = JsonConvert.DeserializeObject<EstadosList>(fileContents);

            }
            if (_pais_ != null)
            {
                States = ObjEstados.states.Where(x => x.id_country == _pais_.id).OrderBy(x => x.name).ToList<Estado>();

            }


        }

        /// <summary>
        /// Each read returns a new RelayCommand that runs Guardar.
        /// </summary>
        public RelayCommand GuardarCommand
        {
            get { return new RelayCommand(async () => await Guardar()); }
        }
    }

    /// <summary>
    /// Deserialization target for one entry of countries.json; its id is what Estado.id_country
    /// refers to.
    /// </summary>
    public class Country
    {
        public int id { get; set; }
        public string name { get; set; }

    }

    public class PaisesList
    {
        public List<Country> countries { get; set; }
    }

    /// <summary>
    /// Deserialization target for one entry of Estados.json; id_country links it to Country.id.
    /// </summary>
    public class Estado
    {
        public int id { get; set; }
        public int id_country { get; set; }
        public string name { get; set; }
    

    }

    public class EstadosList
    {
        public List<Estado> states { get; set; }
    }


}
