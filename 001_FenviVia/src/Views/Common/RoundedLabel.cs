/*
 * Wraps a Label in a Frame and exposes six bindable properties on the outer view. The constructor
 * binds each inner label or frame property to its counterpart, with this view as the source.
 * Values set or bound on the RoundedLabel therefore flow one way inward, and nothing changed
 * inside flows back. Defaults live only in the property declarations.
 */
using Xamarin.Forms;

namespace FenviVia.Views.Common
{
    /// <summary>
    /// A label on a rounded coloured frame.
    /// </summary>
    public class RoundedLabel : ContentView
    {
        public static readonly BindableProperty RoundedLabelTextProperty = Create(nameof(RoundedLabelText), typeof(string), null);
        public static readonly BindableProperty RoundedLabelTextColorProperty = Create(nameof(RoundedLabelTextColor), typeof(Color), Color.Default);
        public static readonly BindableProperty RoundedLabelBackgroundColorProperty = Create(nameof(RoundedLabelBackgroundColor), typeof(Color), Color.Default);
        /// <summary>
        /// The f suffix matters: the getter unboxes to float, matching Frame.CornerRadius, and a
        /// plain int default would fail that cast; likewise 14.0 below must stay a double.
        /// </summary>
        public static readonly BindableProperty RoundedLabelCornerRadiusProperty = Create(nameof(RoundedLabelCornerRadius), typeof(float), 5f);
        public static readonly BindableProperty RoundedLabelFontSizeProperty = Create(nameof(RoundedLabelFontSize), typeof(double), 14.0);
        /// <summary>
        /// This padding is applied to the frame, so it is the gap between the coloured edge and the
        /// text.
        /// </summary>
        public static readonly BindableProperty RoundedLabelPaddingProperty = Create(nameof(RoundedLabelPadding), typeof(Thickness), new Thickness(5));

        /// <summary>
        /// Fixes the declaring type to RoundedLabel and passes no binding mode, so every property
        /// here keeps the default one-way mode.
        /// </summary>
        static BindableProperty Create(string name, System.Type type, object defaultValue) =>
            BindableProperty.Create(name, type, typeof(RoundedLabel), defaultValue);

        public string RoundedLabelText { get => (string)GetValue(RoundedLabelTextProperty); set => SetValue(RoundedLabelTextProperty, value); }
        public Color RoundedLabelTextColor { get => (Color)GetValue(RoundedLabelTextColorProperty); set => SetValue(RoundedLabelTextColorProperty, value); }
        public Color RoundedLabelBackgroundColor { get => (Color)GetValue(RoundedLabelBackgroundColorProperty); set => SetValue(RoundedLabelBackgroundColorProperty, value); }
        public float RoundedLabelCornerRadius { get => (float)GetValue(RoundedLabelCornerRadiusProperty); set => SetValue(RoundedLabelCornerRadiusProperty, value); }
        public double RoundedLabelFontSize { get => (double)GetValue(RoundedLabelFontSizeProperty); set => SetValue(RoundedLabelFontSizeProperty, value); }
        public Thickness RoundedLabelPadding { get => (Thickness)GetValue(RoundedLabelPaddingProperty); set => SetValue(RoundedLabelPaddingProperty, value); }

        public RoundedLabel()
        {
            var label = new Label();
            label.SetBinding(Label.TextProperty, new Binding(nameof(RoundedLabelText), source: this));
            label.SetBinding(Label.TextColorProperty, new Binding(nameof(RoundedLabelTextColor), source: this));
            label.SetBinding(Label.FontSizeProperty, new Binding(nameof(RoundedLabelFontSize), source: this));
            var frame = new Frame { Content = label, HasShadow = false };
            // BackgroundColorProperty and PaddingProperty are the inherited static properties,
            // here applied to the frame, so the outer view's own background and padding stay
            // untouched.
            frame.SetBinding(BackgroundColorProperty, new Binding(nameof(RoundedLabelBackgroundColor), source: this));
            frame.SetBinding(Frame.CornerRadiusProperty, new Binding(nameof(RoundedLabelCornerRadius), source: this));
            frame.SetBinding(PaddingProperty, new Binding(nameof(RoundedLabelPadding), source: this));
            Content = frame;
        }
    }
}
