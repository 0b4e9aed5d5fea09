/*
 * Builds a page bound to its own ChangePasswordViewModel and pops itself off the navigation stack
 * either when the view model reports a Close change or when the secondary button is clicked.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FenviVia.ViewModel;

namespace FenviVia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChangePasswordPage : ContentPage
    {
        private ChangePasswordViewModel _vm;

        public ChangePasswordPage()
        {
            InitializeComponent();
            _vm = new ChangePasswordViewModel();
            // Subscribing here means every Close notification from this view model reaches the
            // page.
            _vm.PropertyChanged += _vm_PropertyChanged;
            BindingContext = _vm;
        }

        /// <summary>
        /// The view model raises Close after a saved password; the page then closes.
        /// </summary>
        private void _vm_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only the property name is checked, so any Close notification pops the page whatever
            // its value; the pop is not awaited.
            if (e.PropertyName == nameof(_vm.Close))
                Navigation.PopAsync();
        }

        async void GradientButtonSec_OnClicked(object sender, EventArgs e) {
		    // Leaves without going through the view model.
		    await Navigation.PopAsync ();
	    }
    }
}
