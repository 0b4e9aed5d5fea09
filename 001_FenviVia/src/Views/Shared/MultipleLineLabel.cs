/*
 * Extends the Xamarin.Forms label with a bindable integer line limit that defaults to one.
 */
using Xamarin.Forms;


namespace FenviVia.Views.Shared
{
    public class MultipleLineLabel : Label
    {
        /// <summary>
        /// Registered under the name MaxLines with a default of 1 and one-way binding, so bound
        /// values flow only from source to label.
        /// </summary>
        public static readonly BindableProperty MaxLinespProperty = BindableProperty.Create("MaxLines", typeof(int), typeof(MultipleLineLabel), 1, BindingMode.OneWay);

        public int MaxLines
        {
            // The cast relies on the default and assigned values always being int, as the
            // property's type requires.
            get { return (int)GetValue(MaxLinespProperty); }
            set { SetValue(MaxLinespProperty, value); }
        }
    }
}
