/*
 * Android renderer that caps a MultipleLineLabel at its MaxLines and ends cut-off text with an
 * ellipsis.
 */
using Android.Graphics;
using Android.Text;
using FenviVia.Droid.Renderers;
using FenviVia.Views.Shared;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(MultipleLineLabel), typeof(MultipleLineLabelRenderer))]
namespace FenviVia.Droid.Renderers
{
    public class MultipleLineLabelRenderer : LabelRenderer
    {
        protected override void OnElementChanged(ElementChangedEventArgs<Label> e)
        {
            base.OnElementChanged(e);

            if (Control != null)
            {
                // These settings are applied on every layout change rather than once. Any line or
                // ellipsis setting the base renderer makes between passes is overridden at the
                // next layout.
                Control.LayoutChange += (object s, Android.Views.View.LayoutChangeEventArgs arg) =>
                {
                    Control.Ellipsize = TextUtils.TruncateAt.End;
                    Control.SetMaxLines((Element as MultipleLineLabel).MaxLines);
                };
            }
        }
    }
}
