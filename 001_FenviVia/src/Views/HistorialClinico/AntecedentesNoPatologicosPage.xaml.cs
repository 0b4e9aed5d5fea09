/*
 * Hosts a page bound to a fresh view model and pops itself off the navigation stack when that view
 * model raises a change named "Close".
 */
using FenviVia.ViewModel.HistorialClinico;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenviVia.Views.HistorialClinico
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AntecedentesNoPatologicosPage : ContentPage
	{
		AntecedentesNoPatologicosViewModel _vm;

		public AntecedentesNoPatologicosPage()
		{
			InitializeComponent();
			this._vm = new AntecedentesNoPatologicosViewModel();
			this._vm.PropertyChanged += _vm_PropertyChanged;
			this.BindingContext = this._vm;
		}

		void _vm_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			// The match is an exact string, so the view model must raise PropertyChanged with
			// "Close" spelled exactly.
			if (e.PropertyName == "Close")
				Navigation.PopAsync();
		}
	}
}
