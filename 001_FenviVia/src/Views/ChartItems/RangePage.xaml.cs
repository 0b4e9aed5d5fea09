/*
 * Shows a range entry through a RangeViewModel bound as the page's context, and relays the view
 * model's save notification over MessagingCenter: true when RangoGuardado changes, false whenever
 * the page disappears. The slider snaps to whole steps, and the snapped step picks the list item
 * whose description is shown.
 */
using System;
using System.ComponentModel;
using FenviVia.Entities.ChartItems;
using FenviVia.ViewModel.ChartItems;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenviVia.Views.ChartItems
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class RangePage : ContentPage
	{
	    private RangeViewModel _vm;

	    private double StepValue = 1;

	    public RangePage (RangeGet range, long idChartEntryItem, bool readOnly)
	    {
	        NavigationPage.SetHasNavigationBar(this, false);

            InitializeComponent ();

	        _vm = new RangeViewModel(range,idChartEntryItem, readOnly);
	        _vm.PropertyChanged += VmOnPropertyChanged;

            BindingContext = _vm;
	    }

	    private void VmOnPropertyChanged(object sender, PropertyChangedEventArgs e)
	    {
	        // Only the save property is relayed; other view-model changes reach the page through
	        // binding alone.
	        if (e.PropertyName == nameof(RangeViewModel.RangoGuardado))
	        {
	            MessagingCenter.Send(this, nameof(RangeViewModel.RangoGuardado), true);
	        }
	    }

	    protected override void OnDisappearing()
	    {
	        MessagingCenter.Send(this, nameof(RangeViewModel.RangoGuardado), false);
	        base.OnDisappearing();
	    }

        private void Slider_OnValueChanged(object sender, ValueChangedEventArgs e)
	    {
	        // With StepValue 1, a NewValue of 2.6 rounds to 3, so the slider snaps to 3 and item 3
	        // of Range.Lista supplies the description.
	        var valor = Math.Round(e.NewValue / StepValue);

	        var slider = sender as Slider;
	        slider.Value = valor * StepValue;

	        var value = _vm.Range.Lista[(int) valor];

	        _vm.Descripcion = value.Descripcion;
	    }
	}
}
