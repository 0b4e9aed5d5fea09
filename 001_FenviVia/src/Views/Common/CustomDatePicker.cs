/*
 * Extends the date picker with a bindable string Placeholder that defaults to null.
 */
using Xamarin.Forms;

namespace FenviVia.Views.Common
{
    public class CustomDatePicker : DatePicker
    {
        /// <summary>
        /// Registered under the name Placeholder, so bindings to that name go through this field.
        /// </summary>
        public static readonly BindableProperty EnterTextProperty = BindableProperty.Create("Placeholder", typeof(string), typeof(CustomDatePicker), null);

        public string Placeholder
        {
            get { return (string)GetValue(EnterTextProperty); }
            set { SetValue(EnterTextProperty, value); }
        }
    }
}
