/*
 * Two views built in code rather than XAML: Badge draws a BoxView whose colour follows its own
 * BadgeBackgroundColor through a binding sourced on the badge, and BrandBlock shows one fixed
 * image.
 */
using Xamarin.Forms;

namespace FenviVia.Views.Common
{
    /// <summary>
    /// A round coloured mark.
    /// </summary>
    public class Badge : ContentView
    {
        public static readonly BindableProperty BadgeBackgroundColorProperty =
            BindableProperty.Create(nameof(BadgeBackgroundColor), typeof(Color), typeof(Badge), Color.Default);

        public Color BadgeBackgroundColor
        {
            get => (Color)GetValue(BadgeBackgroundColorProperty);
            set => SetValue(BadgeBackgroundColorProperty, value);
        }

        public Badge()
        {
            // The fixed radius of 10 gives a full circle only when the badge is laid out 20 units
            // square; larger sizes give a rounded rectangle.
            var box = new BoxView { CornerRadius = 10 };
            box.SetBinding(BoxView.ColorProperty, new Binding(nameof(BadgeBackgroundColor), source: this));
            Content = box;
        }
    }

    /// <summary>
    /// The brand's logo block at the top of the side menu.
    /// </summary>
    public class BrandBlock : ContentView
    {
        public BrandBlock()
        {
            Content = new Image { Source = "logo_blanco.png" };
        }
    }
}
