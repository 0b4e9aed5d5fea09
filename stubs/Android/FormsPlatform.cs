// Stand-in for Xamarin.Forms.Platform.Android (the MonoAndroid half of Xamarin.Forms): Forms.Init and
// LoadApplication hand over to the phone (stubs/Device); ExportRenderer registers, renderers keep their element and are never drawn.
using System;

namespace Xamarin.Forms
{
    public static class Forms
    {
        // Set by the phone: sets up the headless Forms platform.
        public static Action PlatformInit { get; set; }

        public static global::Android.Content.Context Context { get; private set; }

        /// <summary>
        /// Stores the context and runs PlatformInit only, unlike Xamarin.Forms, which sets up its
        /// platform services here.
        /// </summary>
        public static void Init(global::Android.Content.Context activity, global::Android.OS.Bundle bundle)
        {
            Context = activity;
            PlatformInit?.Invoke();
        }
    }

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : HandlerAttribute
    {
        public ExportRendererAttribute(Type handler, Type target) : base(handler, target) { }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : global::Android.App.Activity
    {
        public static Application LoadedApplication { get; private set; }

        // The phone shows the application's MainPage when it is loaded.
        public static event Action<Application> ApplicationLoaded;

        protected void LoadApplication(Application application)
        {
            Application.Current = application;
            LoadedApplication = application;
            ApplicationLoaded?.Invoke(application);
        }
    }

    public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
    {
        public ElementChangedEventArgs(TElement oldElement, TElement newElement)
        {
            OldElement = oldElement;
            NewElement = newElement;
        }

        public TElement OldElement { get; }
        public TElement NewElement { get; }
    }

    public abstract class ViewRenderer<TView, TNativeView> where TView : View where TNativeView : global::Android.Views.View, new()
    {
        public TView Element { get; private set; }
        public TNativeView Control { get; private set; }

        public void SetElement(TView element)
        {
            var oldElement = Element;
            Element = element;
            OnElementChanged(new ElementChangedEventArgs<TView>(oldElement, element));
        }

        protected virtual void OnElementChanged(ElementChangedEventArgs<TView> e)
        {
            // Xamarin.Forms leaves Control null until the renderer calls SetNativeControl; this
            // stub creates it on the first non-null element.
            if (Control == null && e.NewElement != null) Control = new TNativeView();
        }
    }

    public class LabelRenderer : ViewRenderer<Label, global::Android.Widget.TextView> { }

    public class DatePickerRenderer : ViewRenderer<DatePicker, global::Android.Widget.EditText>
    {
        public DatePickerRenderer(global::Android.Content.Context context) { }
    }
}
