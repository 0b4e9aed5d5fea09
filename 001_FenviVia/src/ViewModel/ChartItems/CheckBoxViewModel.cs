/*
 * Holds a checkbox chart item and posts the user's selected options as its answer. When the
 * item-level Notas flag is set, the constructor copies it onto every option so each option can
 * show a note. Guardar requires at least one selected option. It maps each selected one to its Id,
 * typed note and description, serializes that list, posts it with IdChartEntryItem, and raises
 * CheckboxGuardado on success.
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
    public class CheckBoxViewModel : VellaroViewModelBase
    {
        public long IdChartEntryItem;
        private CheckboxGet _checkbox;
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

        public CheckboxGet CheckBox
        {
            get => _checkbox;
            set
            {
                _checkbox = value;
                RaisePropertyChanged("CheckBox");
            }
        }

        public CheckBoxViewModel(CheckboxGet checkbox, long idChartEntryItem, bool readOnly)
        {
            IdChartEntryItem = idChartEntryItem;
            CheckBox = checkbox;
            ReadOnly = readOnly;

            // Only a true flag is propagated; when it is false, the options keep their own Notas
            // values.
            if(CheckBox.Notas)
            {
                foreach (CheckboxItem item in CheckBox.Lista)
                {
                    item.Notas = true;
                }
            }

            // Raised again because the loop changed options inside the already assigned CheckBox,
            // which the setter's earlier notification did not cover.
            RaisePropertyChanged("CheckBox");
        }

        public async Task Guardar()
        {
            // Nothing is sent when no option is selected, and IsLoading is not touched on this
            // path.
            if (!CheckBox.Lista.Any(x => x.Selected))
            {
                await Application.Current.MainPage.DisplayAlert("Error", AppResources.SeleccionarOpcion, "Ok");
                return;
            }

            IsLoading = true;

            //OBTENER EL JSON
            var valorObject = new CheckboxPost
            {
                Lista = CheckBox.Lista
                .Where(x => x.Selected)
                .Select(x => new CheckboxItemPost()
                {
                    Id = x.Id,
                    Nota = x.InputText,
                    Descripcion = x.Descripcion
                }).ToList()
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
                // No CheckboxGuardado property is declared in this class; the name serves only as
                // a signal for listeners.
                RaisePropertyChanged("CheckboxGuardado");
            }
            IsLoading = false;
        }

        public RelayCommand GuardarCommand => new RelayCommand(async () =>
        {
            Guardar();
        });
    }
}
