/*
 * Adds a bindable true/false flag to a Xamarin.Forms Label, false by default and bound one-way
 * from source to view.
 */
using Xamarin.Forms;

namespace FenviVia.Views.Common
{
    public class Underlined : Label
    {
        /// <summary>
        /// Registered by nameof as IsUnderlined, so bindings use that name.
        /// </summary>
        public static readonly BindableProperty IsUnderlineProperty = BindableProperty.Create(nameof(IsUnderlined),
            typeof(bool), typeof(Underlined), default(bool), BindingMode.OneWay);

        public bool IsUnderlined
        {
            get => (bool)GetValue(IsUnderlineProperty);
            set => SetValue(IsUnderlineProperty, value);
        }
    }
}
