/*
 * Android renderer that underlines an Underlined label's native text when IsUnderlined is true at
 * element attachment. Later changes to that property are not applied here.
 */
using Android.Content;
using Android.Graphics;
using FenviVia.Droid.Renderers;
using FenviVia.Views.Common;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(Underlined), typeof(UnderlinedRenderer))]
namespace FenviVia.Droid.Renderers
{
    public class UnderlinedRenderer : LabelRenderer
    {
        protected override void OnElementChanged(ElementChangedEventArgs<Label> e)
        {
            base.OnElementChanged(e);

            if (Control != null && Element != null && (Element as Underlined).IsUnderlined)
            {
                // This assignment replaces any paint flags already set instead of adding one.
                Control.PaintFlags = PaintFlags.UnderlineText;
            }
        }
    }
}
