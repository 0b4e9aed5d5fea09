/*
 * Fetches an access code and shows it with a two-minute countdown. The constructor starts Buscar;
 * on success Codigo is replaced and ShowingTimer begins, while an error alert is followed by a
 * "CloseError" notification. The countdown ends by raising "Close"; both are raised as bare
 * property-change names for the page to listen to.
 */
using FenviVia.Entities;
using FenviVia.Models;
using GalaSoft.MvvmLight.Views;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
namespace FenviVia.ViewModel
{
    public class CodigoAccesoViewModel : VellaroViewModelBase
    {
        private Codigo _codigo;
        private string _second;
        private string _minute;

        public string Second
        {
            get { return _second; }
            set
            {
                _second = value;
                RaisePropertyChanged("Second");
            }
        }

        public string Minute
        {
            get { return _minute; }
            set
            {
                _minute = value;
                RaisePropertyChanged("Minute");
            }
        }
        public Codigo Codigo
        {
            get
            {
                return _codigo;
            }
            set
            {
                _codigo = value;
                RaisePropertyChanged("Codigo");
            }
        }
        /// <summary>
        /// While true, each countdown step waits one second; when false, the remaining steps run
        /// with no delay, so the countdown reaches zero at once and "Close" is raised.
        /// </summary>
        public bool Activo { get; set; }
        public CodigoAccesoViewModel()
        {
            Activo = true;
            Codigo = new Codigo();
            Codigo.Hash = "-";
            Buscar();
        }

        public async Task Buscar()
        {
            IsLoading = true;
            CodigoAccesoModel model = new CodigoAccesoModel();
            var b = await model.GetAsync();
            var result = b as RootObject<Codigo>;
            Device.BeginInvokeOnMainThread(async () =>
            {
                if (result.Error)
                {
                    await App.Current.MainPage.DisplayAlert("Error", result.ErrorDescription, "OK");
                    RaisePropertyChanged("CloseError");

                }
                else
                {
                    Codigo = result.Result;
                    ShowingTimer();
                }
                IsLoading = false;
            });
        }

        /// <summary>
        /// Counts from 01:59 down to 00:00. The outer loop runs minute 1 and then minute 0, and the
        /// inner loop runs seconds 59 to 0, so the 120 steps take about two minutes. Seconds below
        /// ten get a leading zero (5 becomes "05"), and the minute always gets one, giving "01" and
        /// "00".
        /// </summary>
        private async void ShowingTimer()
        {
            int _end = 0;
            for (int _minute = 1; _minute >= 0; _minute--)
            {
                for (int _second = 59; _second >= 0; _second--)
                {
                    if (_second < 10)
                    {
                        Second = Convert.ToString("0" + _second);
                    }
                    else
                    {
                        Second = Convert.ToString(_second);
                    }
                    Minute = Convert.ToString("0" + _minute);
                    if (Activo)
                        await Task.Delay(1000);
                }
                // _end reaches 2 only after the minute-0 pass, so "Close" is raised once, after
                // 00:00 has been shown.
                if (++_end == 2)
                {
                    RaisePropertyChanged("Close");
                    break;
                }
            }
        }
    }
}
