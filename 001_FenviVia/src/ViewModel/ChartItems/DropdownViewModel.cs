/*
 * Holds a dropdown chart item and the option the user picked, and posts that option as the answer.
 * The constructor takes an already selected item, which may be null when nothing has been answered
 * yet. Guardar refuses to run without a selection. It serializes only the option's Id and
 * description and posts them with IdChartEntryItem. On success it raises DropdownGuardado; on a
 * server error it shows the returned error text.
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
    public class DropdownViewModel : VellaroViewModelBase
    {
        /// <summary>
        /// The name the page listens for; it is raised when the page should react.
        /// </summary>
        public bool DropdownGuardado { get; set; }

        public long IdChartEntryItem;
        private DropdownGet _dropdown;
        private DropdownItemGet _selectedItem;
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

        public DropdownGet Dropdown
        {
            get => _dropdown;
            set
            {
                _dropdown = value;
                RaisePropertyChanged("Dropdown");
            }
        }

        public DropdownItemGet SelectedItem
        {
            get => _selectedItem;
            set
            {
                _selectedItem = value;
                RaisePropertyChanged("SelectedItem");
            }
        }

        public DropdownViewModel(DropdownGet dropdown, long idChartEntryItem, DropdownItemGet selectedItem, bool readOnly)
        {
            IdChartEntryItem = idChartEntryItem;
            Dropdown = dropdown;
            // A preselected item lets a previous answer show; a null item leaves the dropdown
            // empty and blocks saving.
            SelectedItem = selectedItem;
            ReadOnly = readOnly;
        }

        public async Task Guardar()
        {
            // The check returns before IsLoading is set, so the busy state is never left on along
            // this path.
            if (SelectedItem == null)
            {
                await Application.Current.MainPage.DisplayAlert("Error", AppResources.DeebeSelecionarUnaOpcion, "Ok");
                return;
            }
            IsLoading = true;

            //OBTENER EL JSON
            var valorObject = new DropdownPost
            {
                Id = SelectedItem.Id,
                Descripcion = SelectedItem.Descripcion
            };
            var valorJson = JsonConvert.SerializeObject(valorObject, formatting: Formatting.Indented, new JsonSerializerSettings { DateTimeZoneHandling = DateTimeZoneHandling.Local });

            //GUARDAR LO RESPONDIDO
            var model = new SeguimientosModel();
            // The JSON string is posted as it is; of the result, only its Error flag and
            // description are read, not its int payload.
            RootObject<int> result = await model.PostAsync(IdChartEntryItem, valorJson);
            if (result.Error)
            {
                await Application.Current.MainPage.DisplayAlert("Error", result.ErrorDescription, "Ok");
            }
            else
            {
                RaisePropertyChanged("DropdownGuardado");
            }
            IsLoading = false;
        }

        public RelayCommand GuardarCommand => new RelayCommand(async () =>
        {
            Guardar();
        });
    }
}
