/*
 * Holds a free-text note chart item and posts the edited text as its answer. The constructor
 * remembers the text the note started with. Guardar posts only when Nota.DefaultText now differs
 * from that snapshot, because the edited text is read back from that same property. On success it
 * raises NotaGuardada.
 */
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
    public class NotaViewModel : VellaroViewModelBase
    {
        /// <summary>
        /// The name the page listens for; it is raised when the page should react.
        /// </summary>
        public bool NotaGuardada { get; set; }

        public long IdChartEntryItem;
        private NotaGet _nota;
        /// <summary>
        /// Snapshot of the starting text. It is not updated after a save, so the comparison is
        /// always against the text the view model was created with.
        /// </summary>
        private string _startText;
        private bool _readOnly;

        public NotaGet Nota
        {
            get => _nota;
            set
            {
                _nota = value;
                RaisePropertyChanged("Nota");
            }
        }

        public bool ReadOnly
        {
            get => _readOnly;
            set
            {
                _readOnly = value;
                RaisePropertyChanged("ReadOnly");
            }
        }

        public NotaViewModel(NotaGet nota, long idChartEntryItem, bool readOnly)
        {
            IdChartEntryItem = idChartEntryItem;
            Nota = nota;
            ReadOnly = readOnly;
            _startText = Nota.DefaultText;
        }

        public async Task Guardar()
        {
            // This is plain string equality: any change, even whitespace, passes, while restoring
            // the original text exactly is rejected.
            if (_startText == Nota.DefaultText)
            {
                await Application.Current.MainPage.DisplayAlert("Error", AppResources.DebeModificarElTexto, "Ok");
                return;
            }

            IsLoading = true;

            //OBTENER EL JSON
            var valorObject = new NotaPost
            {
                Text = Nota.DefaultText
            };
            var valorJson = JsonConvert.SerializeObject(valorObject, formatting: Formatting.Indented, new JsonSerializerSettings { DateTimeZoneHandling = DateTimeZoneHandling.Local });

            //GUARDAR LO RESPONDIDO
            var model = new SeguimientosModel();
            // IsLoading is cleared on both the error path and the success path once the post
            // returns.
            RootObject<int> result = await model.PostAsync(IdChartEntryItem, valorJson);
            if (result.Error)
            {
                await Application.Current.MainPage.DisplayAlert("Error", result.ErrorDescription, "Ok");
            }
            else
            {
                RaisePropertyChanged("NotaGuardada");
            }
            IsLoading = false;
        }

        public RelayCommand GuardarCommand => new RelayCommand(async () =>
        {
            Guardar();
        });
    }
}
