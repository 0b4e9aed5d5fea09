/*
 * Shows one event session, loaded by a SesionViewModel built from the given id that serves both as
 * binding context and as a source of PropertyChanged events the page handles by hand. Tapping the
 * map image opens the session's location in the platform map app. The page also toggles the
 * favourite flag and heart icon and forwards reservation toggles to the view model. Scanning an
 * EAN or QR code passes the decoded text to ConsultarQr, then reads Acceso, Foto and Nombre to
 * either push AccesoAceptadoPage or show an access-denied alert.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Threading.Tasks;
using FenviVia.Helpers;
using FenviVia.Resources;
using FenviVia.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZXing.Mobile;
using ZXing.Net.Mobile.Forms;

namespace FenviVia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SesionPage : ContentPage
    {
        /// <summary>
        /// Every handler reads Sesion through this view model, so Sesion must be loaded before the
        /// map, favourite or reservation handlers run.
        /// </summary>
        private SesionViewModel _vm;

        public SesionPage(long idSesion)
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            _vm = new SesionViewModel(idSesion);
            // The handler updates controls that are not data-bound: the image indicator, the heart
            // icon and the reservation checkbox.
            _vm.PropertyChanged += VmOnPropertyChanged;
            BindingContext = _vm;

            mapImage.GestureRecognizers.Add(new TapGestureRecognizer((view) =>
            {
                var label = _vm.Sesion.NombreEvento;
                // Invariant culture keeps the decimal point a dot, so latitude 19.4 and longitude
                // -99.1 become "19.4,-99.1" even where the current culture writes decimals with
                // commas.
                var latLng = string.Format(CultureInfo.InvariantCulture, "{0},{1}", _vm.Sesion.Latitud, _vm.Sesion.Longitud);
                
                // Picks one URI per platform: an Apple Maps link with spaces in the event name
                // turned into plus signs, an Android geo URI labelled with the event name, or a
                // Bing Maps URI.
                var url = Device.OnPlatform(
                    iOS: $"http://maps.apple.com/maps?q={label.Replace(' ', '+')}&sll={latLng}",
                    Android: $"geo:0,0?q={latLng}({label})",
                    WinPhone: $"bingmaps:?cp={latLng}&q={label}");
                               
                Device.OpenUri(new Uri(url));
            }));
        }

        private void VmOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Sesion")
            {
                if (_vm.Sesion != null)
                {
                    // With no images the indicator shows "0/0"; otherwise it takes the first
                    // image's Indicador text.
                    LblIndicador.Text = _vm.Sesion.Images.Count > 0 ? _vm.Sesion.Images[0].Indicador : "0/0";


                    // Only the filled heart is set here; a non-favourite session keeps whatever
                    // icon the title bar already shows.
                    if (_vm.Sesion.Favorito)
                    {
                        TitleBar.ExtraButtonIcon = Views.Shared.Icon.FAHeart;
                    }
                }
            }

            if (e.PropertyName == "ErrorReservacion")
            {
                // After a reservation error the checkbox is set back to the session's Reservo
                // value, so it shows the stored state rather than the user's tap.
                CbReservacion.Checked = _vm.Sesion.Reservo;
            }
        }

        private void TitleBar_OnClickedExtraButton(object sender, EventArgs e)
        {
            // Flag and icon change before MarcarFavoritos is called, so that call sees the new
            // Favorito value.
            if (_vm.Sesion.Favorito)
            {
                _vm.Sesion.Favorito = false;
                TitleBar.ExtraButtonIcon = Views.Shared.Icon.FAHeartO;
                _vm.MarcarFavoritos();
            }
            else
            {
                _vm.Sesion.Favorito = true;
                TitleBar.ExtraButtonIcon = Views.Shared.Icon.FAHeart;
                _vm.MarcarFavoritos();
            }
        }

        private void CustomSwitchButton_OnClicked(object sender, EventArgs e)
        {
            _vm.ReservarLiberarAsiento();
        }

        private async Task BtnLeerCodigo(object sender, EventArgs e)
        {
            var options = new MobileBarcodeScanningOptions
            {
                AutoRotate = false,
                TryHarder = true,
                PossibleFormats = new List<ZXing.BarcodeFormat> {ZXing.BarcodeFormat.EAN_8, ZXing.BarcodeFormat.EAN_13, ZXing.BarcodeFormat.QR_CODE},
            };

            var scanPage = new ZXingScannerPage(options);
            
            scanPage.OnScanResult += (result) =>
            {
                // Stops scanning after the first result so later frames do not start further
                // lookups.
                scanPage.IsScanning = false;
                // The result callback may arrive off the UI thread, while navigation and alerts
                // need the main thread.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    try {
                        var idasistente = result.Text.ToString();
                        // ConsultarQr fills Acceso, Foto and Nombre, which are read right after it
                        // completes.
                        await _vm.ConsultarQr(idasistente);

                        if (_vm.Acceso)
                        {
                            var page = new AccesoAceptadoPage(_vm.Foto, _vm.Nombre, "", false);
                            await Navigation.PushAsync(page);
                        }
                        else
                        {
                            await Application.Current.MainPage.DisplayAlert("Error", AppResources.AccesoDenegado, "OK");
                        }
                    }
                    catch (Exception){

                        // Any failure while reading or looking up the code, including a null
                        // result text, ends in the same access-denied alert.
                        await Application.Current.MainPage.DisplayAlert("Error", AppResources.AccesoDenegado, "OK");
                    }
                });
            };

            await Navigation.PushAsync(scanPage);
        }

        private async void MainLabelN_Clicked(object sender, EventArgs e)
        {
            // The sheet offers a single option; cancelling returns the cancel text, which matches
            // nothing, so the method ends.
            string[] opciones = { AppResources.LeerCodigo};
            var answer = await DisplayActionSheet(AppResources.Opciones, AppResources.Cancelar, null, opciones);

            if (answer == AppResources.LeerCodigo)
            {
                var options = new MobileBarcodeScanningOptions
                {
                    AutoRotate = false,
                    TryHarder = true,
                    PossibleFormats = new List<ZXing.BarcodeFormat> {ZXing.BarcodeFormat.EAN_8, ZXing.BarcodeFormat.EAN_13, ZXing.BarcodeFormat.QR_CODE},

                };
                var scanPage = new ZXingScannerPage(options);

                await Navigation.PushAsync(scanPage);
                // Same steps as in BtnLeerCodigo, except that a denied code alerts from this page
                // rather than the application's main page.
                scanPage.OnScanResult += (result) =>
                {
                    scanPage.IsScanning = false;
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        try
                        {
                            var idasistente = result.Text.ToString();
                            await _vm.ConsultarQr( idasistente );

                            if (_vm.Acceso)
                            {
                                var page = new AccesoAceptadoPage(_vm.Foto, _vm.Nombre, "", false);
                                await Navigation.PushAsync(page);
                            }
                            else
                            {
                                await DisplayAlert("Error", AppResources.AccesoDenegado, "OK");
                            }
                        }
                        catch (Exception)
                        {
                            await Application.Current.MainPage.DisplayAlert("Error", AppResources.AccesoDenegado, "OK");
                        }
                    });
                };
            }
        }
    }
}
