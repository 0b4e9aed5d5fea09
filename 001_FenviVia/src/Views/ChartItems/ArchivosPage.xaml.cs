/*
 * Xamarin.Forms page that binds an ArchivoViewModel for choosing, replacing, clearing or opening a
 * chart item's file, and reports the result through MessagingCenter under "ArchivoGuardado". It
 * sends true whenever the view model raises ArchivoGuardado, and false when the page disappears
 * without a pick in progress.
 */
using System;
using FenviVia.Entities.ChartItems;
using FenviVia.ViewModel.ChartItems;
using GalaSoft.MvvmLight;
using Xamarin.Forms;

namespace FenviVia.Views.ChartItems
{
    public partial class ArchivosPage : ContentPage
    {
        ArchivoViewModel _vm;

        public ArchivosPage(ArchivosGet archivo, long idChartEntryItem, string savedFile, bool readOnly)
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            _vm = new ArchivoViewModel(archivo, idChartEntryItem, savedFile, readOnly);
            _vm.PropertyChanged += VmOnPropertyChanged;
            BindingContext = _vm;         
        }

        void VmOnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(_vm.ArchivoGuardado))
            {
                MessagingCenter.Send(this, "ArchivoGuardado", true);
            }
        }

        protected override void OnDisappearing()
        {
            // A departure while the view model reports a file pick sends nothing, so only other
            // exits report false.
            if(!_vm.PickingFile)
            {
                MessagingCenter.Send(this, "ArchivoGuardado", false);
            }

            base.OnDisappearing();
        }

        void SelectFile_OnClicked(object sender, EventArgs e)
        {
            _vm.PickFile();
        }

        void ChangeFile_OnClicked(object sender, EventArgs e)
        {
            _vm.PickFile();
        }

        void DeleteFile_OnClicked(object sender, EventArgs e)
        {
            // Clears the file only in the view model; SavedFile is left unchanged.
            _vm.HasFile = false;
            _vm.FileName = "";
            _vm.FileBytes = null;
        }

        void ViewFile_OnClicked(object sender, EventArgs e)
        {
            // new Uri throws if SavedFile is null or not an absolute URI.
            Device.OpenUri(new Uri(_vm.SavedFile));
        }
    }
}
