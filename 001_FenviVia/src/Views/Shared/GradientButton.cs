using Xamarin.Forms;

namespace FenviVia
{
    /// <summary>
    /// The app's main call-to-action button.
    /// </summary>
    public class GradientButton : Button
    {
    }

    /// <summary>
    /// The secondary button; it may show a FontAwesome glyph before its text.
    /// </summary>
    public class GradientButtonSec : GradientButton
    {
        public static readonly BindableProperty IconTextProperty =
            BindableProperty.Create(nameof(IconText), typeof(string), typeof(GradientButtonSec), null);

        public static readonly BindableProperty IconFontSizeProperty =
            BindableProperty.Create(nameof(IconFontSize), typeof(double), typeof(GradientButtonSec), 20.0);

        public string IconText
        {
            get => (string)GetValue(IconTextProperty);
            set => SetValue(IconTextProperty, value);
        }

        public double IconFontSize
        {
            get => (double)GetValue(IconFontSizeProperty);
            set => SetValue(IconFontSizeProperty, value);
        }
    }
}
