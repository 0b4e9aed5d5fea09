// Stand-in for CarouselView.FormsPlugin (assembly CarouselView.FormsPlugin.Abstractions): the photo
// carousel of EventoPage and SesionPage. Nothing is drawn; its Content is the ItemTemplate filled
// with the item at Position, so the page's elements can be walked like any other view.
using System.Collections;
using Xamarin.Forms;

namespace CarouselView.FormsPlugin.Abstractions
{
    public enum IndicatorsShape { Circle, Square }

    public enum CarouselViewOrientation { Horizontal, Vertical }

    public class CarouselViewControl : ContentView
    {
        static BindableProperty Crear<T>(string nombre, T porDefecto, bool recarga = false) =>
            BindableProperty.Create(nombre, typeof(T), typeof(CarouselViewControl), porDefecto,
                propertyChanged: recarga ? (b, o, n) => ((CarouselViewControl)b).MostrarPagina() : (BindableProperty.BindingPropertyChangedDelegate)null);

        public static readonly BindableProperty ItemsSourceProperty = Crear<IEnumerable>(nameof(ItemsSource), null, true);
        public static readonly BindableProperty ItemTemplateProperty = Crear<DataTemplate>(nameof(ItemTemplate), null, true);
        public static readonly BindableProperty PositionProperty = Crear(nameof(Position), 0, true);
        /// <summary>
        /// ShowArrows and every property after it only store their values: they have no change
        /// callback and nothing here reads them, so no arrows, indicators, spacing or orientation
        /// appear, unlike the plugin's control, which draws them.
        /// </summary>
        public static readonly BindableProperty ShowArrowsProperty = Crear(nameof(ShowArrows), false);
        public static readonly BindableProperty ShowIndicatorsProperty = Crear(nameof(ShowIndicators), false);
        public static readonly BindableProperty IndicatorsShapeProperty = Crear(nameof(IndicatorsShape), Abstractions.IndicatorsShape.Circle);
        public static readonly BindableProperty IndicatorsTintColorProperty = Crear(nameof(IndicatorsTintColor), Color.Silver);
        public static readonly BindableProperty CurrentPageIndicatorTintColorProperty = Crear(nameof(CurrentPageIndicatorTintColor), Color.Gray);
        public static readonly BindableProperty InterPageSpacingProperty = Crear(nameof(InterPageSpacing), 0);
        public static readonly BindableProperty OrientationProperty = Crear(nameof(Orientation), CarouselViewOrientation.Horizontal);

        public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public DataTemplate ItemTemplate { get => (DataTemplate)GetValue(ItemTemplateProperty); set => SetValue(ItemTemplateProperty, value); }
        public int Position { get => (int)GetValue(PositionProperty); set => SetValue(PositionProperty, value); }
        public bool ShowArrows { get => (bool)GetValue(ShowArrowsProperty); set => SetValue(ShowArrowsProperty, value); }
        public bool ShowIndicators { get => (bool)GetValue(ShowIndicatorsProperty); set => SetValue(ShowIndicatorsProperty, value); }
        public IndicatorsShape IndicatorsShape { get => (IndicatorsShape)GetValue(IndicatorsShapeProperty); set => SetValue(IndicatorsShapeProperty, value); }
        public Color IndicatorsTintColor { get => (Color)GetValue(IndicatorsTintColorProperty); set => SetValue(IndicatorsTintColorProperty, value); }
        public Color CurrentPageIndicatorTintColor { get => (Color)GetValue(CurrentPageIndicatorTintColorProperty); set => SetValue(CurrentPageIndicatorTintColorProperty, value); }
        public int InterPageSpacing { get => (int)GetValue(InterPageSpacingProperty); set => SetValue(InterPageSpacingProperty, value); }
        public CarouselViewOrientation Orientation { get => (CarouselViewOrientation)GetValue(OrientationProperty); set => SetValue(OrientationProperty, value); }

        /// <summary>
        /// Unlike the plugin's control, which lays out its items for swiping, this builds only the
        /// item at Position, so Content holds one page and the page changes only when Position,
        /// ItemsSource or ItemTemplate is set.
        /// </summary>
        void MostrarPagina()
        {
            object item = null;
            var i = 0;
            if (ItemsSource != null)
                foreach (var x in ItemsSource)
                    if (i++ == Position) { item = x; break; }

            var vista = item == null ? null : ItemTemplate?.CreateContent() as View;
            if (vista != null) vista.BindingContext = item;
            Content = vista;
        }
    }
}
