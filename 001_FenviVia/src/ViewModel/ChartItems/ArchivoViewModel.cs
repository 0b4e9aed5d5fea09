/*
 * Lets the user pick one file, uploads its bytes to blob storage, and posts the returned URL as
 * the answer for one chart entry item. PickFile fills FileName, FileBytes and HasFile.
 * GuardarCommand refuses to save until FileBytes is set. Guardar then builds the blob path,
 * uploads the bytes, wraps the URL in an ArchivosPost JSON and posts it with IdChartEntryItem.
 * Success is signalled only by raising a property change for ArchivoGuardado, and failures surface
 * as alerts.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using FenviVia.Entities;
using FenviVia.Entities.ChartItems;
using FenviVia.Models;
using FenviVia.Resources;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Newtonsoft.Json;
using Plugin.FilePicker;
using Plugin.FilePicker.Abstractions;
using Xamarin.Forms;

namespace FenviVia.ViewModel.ChartItems
{
    public class ArchivoViewModel : VellaroViewModelBase
    {
        /// <summary>
        /// The name the page listens for; it is raised when the page should react.
        /// </summary>
        public bool ArchivoGuardado { get; set; }

        /// <summary>
        /// Used only as the folder segment of the blob path in Guardar; the constructor does not
        /// assign it.
        /// </summary>
        public long IdChartEntry;
        public long IdChartEntryItem;
        /// <summary>
        /// Raw bytes of the picked file; they stay null until PickFile succeeds, and GuardarCommand
        /// uses that null to block saving.
        /// </summary>
        public byte[] FileBytes;
        private ArchivosGet _archivo;
        private bool _hasFile;
        private string _fileName;
        private bool _hasSavedFile;
        private string _savedFile;
        private bool _readOnly;
        /// <summary>
        /// Set to true at the start of PickFile and cleared after its try block.
        /// </summary>
        public bool PickingFile;

        public bool ReadOnly
        {
            get => _readOnly;
            set
            {
                _readOnly = value;
                RaisePropertyChanged("ReadOnly");
            }
        }
        public ArchivosGet Archivo
        {
            get => _archivo;
            set
            {
                _archivo = value;
                RaisePropertyChanged("Archivo");
            }
        }
        public bool HasFile
        {
            get => _hasFile;
            set
            {
                _hasFile = value;
                RaisePropertyChanged("HasFile");
            }
        }
        public string FileName
        {
            get => _fileName;
            set
            {
                _fileName = value;
                RaisePropertyChanged("FileName");
            }
        }
        public bool HasSavedFile
        {
            get => _hasSavedFile;
            set
            {
                _hasSavedFile = value;
                RaisePropertyChanged("HasSavedFile");
            }
        }
        public string SavedFile
        {
            get => _savedFile;
            set
            {
                _savedFile = value;
                RaisePropertyChanged("SavedFile");
            }
        }

        public ArchivoViewModel(ArchivosGet archivo, long idChartEntryItem, string savedFile, bool readOnly)
        {
            IdChartEntryItem = idChartEntryItem;
            Archivo = archivo;
            HasFile = false;
            SavedFile = savedFile;
            // A saved file counts only if the passed path is non-empty, so both null and "" give
            // false.
            HasSavedFile = !string.IsNullOrEmpty(SavedFile);
            ReadOnly = readOnly;
        }

        public async Task PickFile()
        {
            PickingFile = true;
            try
            {
                // The picker returns null when the user cancels, and then FileName, FileBytes and
                // HasFile keep their previous values.
                FileData fileData = await CrossFilePicker.Current.PickFile();
                if (fileData == null)
                    return;

                FileName = fileData.FileName;
                FileBytes = fileData.DataArray;
                HasFile = true;
            }
            catch (Exception e)
            {
                // Picker failures are shown in an alert rather than rethrown, so the caller of
                // PickFile never sees them.
                await Application.Current.MainPage.DisplayAlert("Error", e.Message, "OK");
            }
            PickingFile = false;
        }


        public async Task Guardar()
        {
            IsLoading = true;

            //GUARDAR EL ARCHIVO EN AZURE
            string fileName = $"pacientes/{IdChartEntry}/{DateTime.Now:ddMMyyyyHHmmss}{Path.GetExtension(FileName)}";
            // The blob name is pacientes/, then IdChartEntry, then a local timestamp to the
            // second, then the picked file's extension. For IdChartEntry 7 and report.pdf it is
            // pacientes/7/ followed by day, month, year, hour, minute and second digits and .pdf.
            // Two saves for one entry in the same second produce the same name.
            var urlArchivo = await BlobStorageService.UploadBlob(FileBytes, fileName);

            //OBTENER EL JSON
            var valorObject = new ArchivosPost
            {
                Url = urlArchivo
            };
            // The JSON body holds only the uploaded URL, serialized with the same settings the
            // other chart item view models use.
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
                RaisePropertyChanged("ArchivoGuardado");
            }
            IsLoading = false;
        }

        /// <summary>
        /// A new command is built on each read of the property. A missing file is caught before any
        /// upload. If Guardar throws, for example on a failed upload, it skips its own IsLoading
        /// reset, so the reset happens here.
        /// </summary>
        public RelayCommand GuardarCommand => new RelayCommand(async () =>
        {
            if (FileBytes == null)
            {
                await Application.Current.MainPage.DisplayAlert("Error", AppResources.DebeSeleccionarUnArchivo, "Ok");
                return;
            }
            try
            {
                await Guardar();
            }
            catch (Exception e)
            {
                IsLoading = false;
                await Application.Current.MainPage.DisplayAlert("Error", e.Message, "Ok");
            }
        });
    }
}
