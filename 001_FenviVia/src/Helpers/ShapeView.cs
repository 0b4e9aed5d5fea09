/*
 * Declares a box or circle choice for a BoxView; ShapeType is a bindable property that defaults to
 * Box.
 */
using Xamarin.Forms;

namespace FenviVia.Helpers
{
    public enum ShapeType
    {
        Box,
        Circle
    }

    /// <summary>
    /// A coloured shape drawn behind other views.
    /// </summary>
    public class ShapeView : BoxView
    {
        /// <summary>
        /// Registered under the name ShapeType, so XAML and bindings can set it.
        /// </summary>
        public static readonly BindableProperty ShapeTypeProperty =
            BindableProperty.Create(nameof(ShapeType), typeof(ShapeType), typeof(ShapeView), ShapeType.Box);

        public ShapeType ShapeType
        {
            get => (ShapeType)GetValue(ShapeTypeProperty);
            set => SetValue(ShapeTypeProperty, value);
        }
    }
}
