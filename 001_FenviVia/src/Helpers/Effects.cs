/*
 * Defines bindable properties that views set from markup or code to switch platform effects on and
 * off. Changing Circle, Underline, Shadow or CornerRadius runs one shared handler, which adds or
 * removes the matching RoutingEffect on the view's Effects list. The shadow colour and size
 * properties only hold values on the view. Each nested RoutingEffect carries an id string that a
 * platform implementation is resolved from.
 */
using System.Linq;
using Xamarin.Forms;

namespace FenviVia.Helpers
{
    public static class Effects
	{
        /// <summary>
        /// A static constructor runs before any static member is first used, so every property
        /// field is registered here before any getter or setter reads it.
        /// </summary>
        static Effects()
        {
            if (CircleProperty == null) CircleProperty = BindableProperty.Create("Circle", typeof(bool), typeof(Effects), false, propertyChanged: OnChanged<CircleEffect, bool>);
            if (UnderlineProperty == null) UnderlineProperty = BindableProperty.Create("UnderlineProperty", typeof(bool), typeof(Effects), false, propertyChanged: OnChanged<UnderlineEffect, bool>);
            if (ShadowProperty == null) ShadowProperty = BindableProperty.CreateAttached("Shadow", typeof(bool), typeof(Effects), false, propertyChanged: OnChanged<ShadowEffect, bool>);
            // These two have no change handler, so changing the colour or size alone neither adds
            // nor removes an effect.
            ShadowIOSColorProperty = BindableProperty.CreateAttached("ShadowIOSColor", typeof(Color), typeof(Effects), Color.Gray);
            ShadowSizeProperty = BindableProperty.CreateAttached("ShadowSize", typeof(double), typeof(Effects), 5.0);
            if (CornerRadiusProperty == null) CornerRadiusProperty = BindableProperty.Create("CornerRadius", typeof(double), typeof(Effects), 0.0, propertyChanged: OnChanged<CornerRadiusEffect, double>);
        }

        public static readonly BindableProperty CircleProperty;
        public static readonly BindableProperty UnderlineProperty;
        public static readonly BindableProperty ShadowProperty;
        public static readonly BindableProperty ShadowIOSColorProperty;
        public static readonly BindableProperty ShadowSizeProperty;
        public static readonly BindableProperty CornerRadiusProperty;

        /// <summary>
        /// One generic handler serves every toggle. TEffect is the effect to manage, and TProp is
        /// the property's type, whose default value means off. A bindable that is not a View has no
        /// Effects list and is ignored.
        /// </summary>
        static void OnChanged<TEffect, TProp>(BindableObject bindable, object oldValue, object newValue)
        where TEffect : Effect, new()
        {
            var view = bindable as View;
            if (view == null) return;
            // Example: setting Shadow to false equals default(bool), so the first ShadowEffect
            // found is removed, and nothing happens if none is attached. Setting CornerRadius to
            // 8.0 differs from 0.0, so a new CornerRadiusEffect is added.
            if (Equals(newValue, default(TProp)))
            {
                var effect = view.Effects.FirstOrDefault(e => e is TEffect);
                if (effect == null) return;
                view.Effects.Remove(effect);
            }
            else view.Effects.Add(new TEffect());
        }

        /// <summary>
        /// The getters cast the stored value, so each returns the registered default (false, Gray,
        /// 5.0 or 0.0) when nothing was set on the view.
        /// </summary>
        public static void SetCircle(BindableObject view, bool circle)
        {
            view.SetValue(CircleProperty, circle);
        }

        public static bool GetCircle(BindableObject view)
        {
            return (bool)view.GetValue(CircleProperty);
        }

        public static void SetUnderline(BindableObject view, bool circle)
        {
            view.SetValue(UnderlineProperty, circle);
        }

        public static bool GetUnderline(BindableObject view)
        {
            return (bool)view.GetValue(UnderlineProperty);
        }


        public static void SetShadow(BindableObject view, bool shadow)
        {
            view.SetValue(ShadowProperty, shadow);
        }

        public static bool GetShadow(BindableObject view)
        {
            return (bool)view.GetValue(ShadowProperty);
        }

        public static void SetShadowIOSColor(BindableObject view, Color color)
        {
            view.SetValue(ShadowIOSColorProperty, color);
        }

        public static Color GetShadowIOSColor(BindableObject view)
        {
            return (Color)view.GetValue(ShadowIOSColorProperty);
        }

        public static void SetShadowSize(BindableObject view, double offset)
        {
            view.SetValue(ShadowSizeProperty, offset);
        }

        public static double GetShadowSize(BindableObject view)
        {
            return (double)view.GetValue(ShadowSizeProperty);
        }


        public static void SetCornerRadius(BindableObject view, double radius)
        {
            view.SetValue(CornerRadiusProperty, radius);
        }

        public static double GetCornerRadius(BindableObject view)
        {
            return (double)view.GetValue(CornerRadiusProperty);
        }


        /// <summary>
        /// The string passed to each base constructor is the group-and-name id that a platform
        /// project must export for the effect to resolve.
        /// </summary>
        class CornerRadiusEffect : RoutingEffect
        {
            public CornerRadiusEffect() : base("FenviVia.CornerRadiusEffect")
            {
            }
        }

        class CircleEffect : RoutingEffect
        {
            public CircleEffect() : base("FenviVia.CircleEffect")
            {
            }
        }

        class ShadowEffect : RoutingEffect
        {
            public ShadowEffect() : base("FenviVia.ShadowEffect")
            {
            }
        }

        class UnderlineEffect : RoutingEffect
        {
            public UnderlineEffect() : base("FenviVia.UnderlineEffect")
            {
            }
        }
	}
}
