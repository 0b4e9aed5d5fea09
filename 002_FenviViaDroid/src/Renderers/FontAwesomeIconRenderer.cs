/*
 * Android renderer that gives FontAwesomeIcon labels the FontAwesome.ttf typeface loaded from the
 * app's assets, so the icon glyphs in their text render.
 */
using Android.Content;
using Android.Graphics;
using FenviVia.Droid.Renderers;
using FenviVia.Views;
using FenviVia.Views.Common;
using Java.Lang;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using FenviVia.Views.Shared;

[assembly: ExportRenderer(typeof(FontAwesomeIcon), typeof(FontAwesomeIconRenderer))]
namespace FenviVia.Droid.Renderers
{
    public class FontAwesomeIconRenderer : LabelRenderer
    {
        protected override void OnElementChanged(ElementChangedEventArgs<Label> e)
        {
            base.OnElementChanged(e);

            // This runs only on first attachment; a renderer reused for a new element keeps the
            // typeface already set.
            if (e.OldElement == null)
            {
                Control.Typeface = Typeface.CreateFromAsset(Forms.Context.Assets, "FontAwesome.ttf");
            }
        }
    }
}
