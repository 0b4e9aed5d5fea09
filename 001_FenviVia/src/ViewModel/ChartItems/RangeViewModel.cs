/*
 * Holds a range chart item whose options are a list, tracks the chosen option's Id in Valor, and
 * posts that option as the answer. The constructor derives Max from the option count. It starts
 * Valor at the item's default when an option with that Id exists. Guardar looks Valor up in the
 * list again, rejects values that match no option, and posts the option's Id and description. It
 * raises RangoGuardado on success.
 */
using System.Linq;
using System.Threading.Tasks;
using FenviVia.Entities;
using FenviVia.Entities.ChartItems;
using FenviVia.Models;
using FenviVia.Resources;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace FenviVia.ViewModel.ChartItems
{
    public class RangeViewModel : VellaroViewModelBase
    {
        /// <summary>
        /// The name the page listens for; it is raised when the page should react.
        /// </summary>
        public bool RangoGuardado { get; set; }

        public long IdChartEntryItem;
        private RangeGet _range;
        /// <summary>
        /// Highest index into Range.Lista, one less than the option count.
        /// </summary>
        private int _max;
        private string _descripcion;
        private int _valor;
        private bool _readOnly;

        public bool ReadOnly
        {
            get => _readOnly;
            set
            {
                _readOnly = value;
                RaisePropertyChanged("ReadOnly");
            }
        }

        public RangeGet Range
        {
            get => _range;
            set
            {
                _range = value;
                RaisePropertyChanged("Range");
            }
        }

        public int Max
        {
            get => _max;
            set
            {
                _max = value;
                RaisePropertyChanged("Max");
            }
        }

        public string Descripcion
        {
            get => _descripcion;
            set
            {
                _descripcion = value;
                RaisePropertyChanged("Descripcion");
            }
        }

        public int Valor
        {
            get => _valor;
            set
            {
                _valor = value;
                RaisePropertyChanged("Valor");
            }
        }

        public RangeViewModel(RangeGet range, long idChartEntryItem, bool readOnly)
        {
            IdChartEntryItem = idChartEntryItem;
            Range = range;
            // For four options Max is 3; an empty list gives -1.
            Max = range.Lista.Count - 1;
            // Valor holds an option Id, not a list position. With Default 5 and an option whose Id
            // is 5, Valor becomes 5; if no option has that Id, Valor falls back to 0.
            Valor = Range.Lista.FirstOrDefault(x => x.Id == Range.Default)?.Id ?? 0;
            ReadOnly = readOnly;
        }

        public async Task Guardar()
        {
            // The lookup is by Id, so a Valor that matches no option's Id stops the save with an
            // alert. This includes the fallback 0 when no option has Id 0.
            var rango = Range.Lista.FirstOrDefault(x => x.Id == Valor);
            if(rango == null)
            {
                await Application.Current.MainPage.DisplayAlert("Error", AppResources.OpcionInvalida, "Ok");
                return;
            }

            IsLoading = true;

            //OBTENER EL JSON
            var valorObject = new RangePost
            {
                Id = rango.Id,
                Descripcion = rango.Descripcion
            };
            var valorJson = JsonConvert.SerializeObject(valorObject, formatting: Formatting.Indented, new JsonSerializerSettings { DateTimeZoneHandling = DateTimeZoneHandling.Local });

            //GUARDAR LO RESPONDIDO
            var model = new SeguimientosModel();
            RootObject<int> result = await model.PostAsync(IdChartEntryItem, valorJson);
            if (result.Error)
            {
                await Application.Current.MainPage.DisplayAlert("Error", result.ErrorDescription, "Ok");
            }
            else
            {
                RaisePropertyChanged("RangoGuardado");
            }
            IsLoading = false;
        }

        public RelayCommand GuardarCommand => new RelayCommand(async () =>
        {
            Guardar();
        });
    }
}
