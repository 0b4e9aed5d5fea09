/*
 * Checks access codes that come in two ways, typed into a text box or read by the camera scanner,
 * and both ways pass the code to the view model's EnterCode. The view model raises property-change
 * notifications for its Eventos, Sedes and Sesiones lists, and the page fills three pickers from
 * those lists. Each picker selection is written back by index. Choosing an event or a site starts
 * the lookup for the next level. When the view model signals CodigoCorrecto, an acceptance page
 * opens modally, and focus returns to the text box after that page sends "Close".
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using FenviVia.Entities;
using FenviVia.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZXing.Mobile;
using ZXing.Net.Mobile.Forms;

namespace FenviVia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QrLectorPage : ContentPage
    {
        private QrLectorViewModel _vm;

        public QrLectorPage()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();

            _vm = new QrLectorViewModel();
            _vm.PropertyChanged += VmOnPropertyChanged;
            BindingContext = _vm;

            TxtCode.Completed += TxtCodeOnCompleted;
        }

        private async void TxtCodeOnCompleted(object sender, EventArgs eventArgs)
        {
            // EnterCode is not awaited here, so the box is cleared at once while the check may
            // still be running; the typed text has already been passed as the argument.
            _vm.EnterCode(TxtCode.Text);

            TxtCode.Text = "";
        }

        private async void VmOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Eventos")
            {
                foreach (LectorCatalogo evento in _vm.Eventos)
                {
                    EventosPicker.Items.Add(evento.Nombre);
                }
            }
            if (e.PropertyName == "Sedes")
            {
                SedesPicker.Items.Clear();
                foreach (LectorCatalogo sede in _vm.Sedes)
                {
                    SedesPicker.Items.Add(sede.Nombre);
                }
            }
            if (e.PropertyName == "Sesiones")
            {
                SesionesPicker.Items.Clear();
                foreach (LectorCatalogo sesiones in _vm.Sesiones)
                {
                    SesionesPicker.Items.Add(sesiones.Nombre);
                }
            }
            if(e.PropertyName == "CodigoCorrecto")
            {
                await Navigation.PushModalAsync(new AccesoAceptadoPage(_vm.Registro.Foto, _vm.Registro.Nombre, _vm.Registro.Estado, true));
                // The handler removes its own subscription on the first "Close", so each accepted
                // code restores focus once and handlers do not pile up across scans.
                MessagingCenter.Subscribe<AccesoAceptadoPage>(this, "Close", ap => {
                    MessagingCenter.Unsubscribe<AccesoAceptadoPage>(this, "Close");
                    TxtCode.Focus();
                });
            }
            if (e.PropertyName == "CloseError")
            {
                TxtCode.Focus();
            }
        }

        #region Picker On SelectedIndexChanged

        private void EventosPicker_OnSelectedIndexChanged(object sender, EventArgs e)
        {
            // Picker items are added in the same order as the list, so the selected index maps
            // straight to the list entry. BuscarSedes then comes back as a "Sedes" change that
            // clears and refills the site picker.
            _vm.SelectedEvento = _vm.Eventos[EventosPicker.SelectedIndex];
            _vm.BuscarSedes();
        }

        private void SedesPicker_OnSelectedIndexChanged(object sender, EventArgs e)
        {
            // A picker cleared for a new list has no selection (-1) until one is picked again.
            _vm.SelectedSede = SedesPicker.SelectedIndex < 0 ? null : _vm.Sedes[SedesPicker.SelectedIndex];
            if (_vm.SelectedSede != null)
                _vm.BuscarSesiones();
        }

        private void SesionesPicker_OnSelectedIndexChanged(object sender, EventArgs e)
        {
            _vm.SelectedSesion = SesionesPicker.SelectedIndex < 0 ? null : _vm.Sesiones[SesionesPicker.SelectedIndex];
        }

        #endregion

        private async void RoundedButton_OnClicked(object sender, EventArgs e)
        {
            var options = new MobileBarcodeScanningOptions()
            {
                AutoRotate = false,
                TryHarder = true,
                PossibleFormats = new List<ZXing.BarcodeFormat>()
                {
                    ZXing.BarcodeFormat.EAN_8,
                    ZXing.BarcodeFormat.EAN_13,
                    ZXing.BarcodeFormat.QR_CODE
                }
            };

            var scanPage = new ZXingScannerPage(options);
            // Lays the app's navigation label, marked modal, over the camera view.
            scanPage.InternalChildren.Add(new Common.MainLabelNavigation { IsModal = true });
            await Navigation.PushModalAsync(scanPage);
            
            // Scanning stops first so later frames do not report the same code again while this
            // one is handled. The rest runs on the main thread because it navigates and may show
            // an alert.
            scanPage.OnScanResult += (result) =>
            {
                scanPage.IsScanning = false;
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // A failure while reading the text, closing the scanner or checking the code
                    // is shown as the access-denied message.
                    try
                    {
                        var code = result.Text.ToString();
                        await Navigation.PopModalAsync();
                        await _vm.EnterCode(code);
                    }
                    catch (Exception)
                    {
                        await Application.Current.MainPage.DisplayAlert(
                            "Error",
                            FenviVia.Resources.AppResources.AccesoDenegado,
                            "OK");
                    }
                });
            };
        }
    }
}
