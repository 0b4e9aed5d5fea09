/*
 * Adds a busy flag, IsLoading, to the MVVM Light base, and its setter keeps IsEnabled as the
 * opposite value.
 */
using GalaSoft.MvvmLight;

namespace FenviVia.ViewModel
{
    public class VellaroViewModelBase : ViewModelBase
    {
        private bool _isLoading;
        private bool _isEnabled;
        public bool IsLoading
        {
            get { return _isLoading; }
            set
            {
                _isLoading = value;
                // Setting IsLoading always sets IsEnabled to the opposite, so the constructor's
                // false leaves controls enabled; IsEnabled can still be set on its own.
                IsEnabled = !value;
                RaisePropertyChanged("IsLoading");
            }
        }

        public bool IsEnabled
        {
            get { return _isEnabled; }
            set
            {
                _isEnabled = value;
                RaisePropertyChanged("IsEnabled");
            }
        }
        public VellaroViewModelBase()
        {
            IsLoading = false;
        }
    }
}
