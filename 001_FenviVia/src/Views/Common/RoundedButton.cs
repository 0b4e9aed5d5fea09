using Xamarin.Forms;

namespace FenviVia.Views.Common
{
    /// <summary>
    /// A round button that shows a FontAwesome glyph (IconText) or its Text.
    /// </summary>
    public class RoundedButton : Button
    {
        public static readonly BindableProperty IconTextProperty =
            BindableProperty.Create(nameof(IconText), typeof(string), typeof(RoundedButton), null,
                propertyChanged: (b, o, n) => ((RoundedButton)b).Text = (string)n);

        public string IconText
        {
            get => (string)GetValue(IconTextProperty);
            set => SetValue(IconTextProperty, value);
        }

        public RoundedButton()
        {
            FontFamily = Shared.FontAwesomeIcon.Typeface;
        }
    }
}
