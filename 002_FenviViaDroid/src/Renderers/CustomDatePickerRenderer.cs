/*
 * Android renderer for CustomDatePicker. Once the base renderer has built the native control, the
 * control's displayed text is replaced with the element's Placeholder, so the field first shows
 * that text instead of a date.
 */
using Android.Content;
using FenviVia.Droid.Renderers;
using FenviVia.Views.Common;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(CustomDatePicker), typeof(CustomDatePickerRenderer))]
namespace FenviVia.Droid.Renderers
{
    public class CustomDatePickerRenderer : DatePickerRenderer
    {
        public CustomDatePickerRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<DatePicker> e)
        {
            base.OnElementChanged(e);
            if(Control != null)
            {
                Control.Text = (Element as CustomDatePicker).Placeholder;
            }
        }
    }
}
