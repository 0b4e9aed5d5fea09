// Stand-in for Mono.Android's Android.Graphics, Android.Text, Android.Views and Android.Widget: the
// properties the renderers set are kept; nothing is drawn.
using System;
using Android.Content.Res;

namespace Android.Graphics
{
    [Flags]
    public enum PaintFlags { UnderlineText = 8 }

    public class Typeface : Java.Lang.Object
    {
        public string Asset { get; private set; }
        public static Typeface CreateFromAsset(AssetManager mgr, string path) => new Typeface { Asset = path };
    }
}

namespace Android.Text
{
    public static class TextUtils
    {
        public enum TruncateAt { End }
    }
}

namespace Android.Views
{
    public class View : Java.Lang.Object
    {
        public event EventHandler<LayoutChangeEventArgs> LayoutChange;

        /// <summary>
        /// Coordinates are ignored and LayoutChange fires on every call; Android sets the view's
        /// bounds.
        /// </summary>
        public void Layout(int l, int t, int r, int b) => LayoutChange?.Invoke(this, new LayoutChangeEventArgs());

        public class LayoutChangeEventArgs : EventArgs { }
    }
}

namespace Android.Widget
{
    public class TextView : Android.Views.View
    {
        public string Text { get; set; }
        public Android.Graphics.Typeface Typeface { get; set; }
        public Android.Graphics.PaintFlags PaintFlags { get; set; }
        public Android.Text.TextUtils.TruncateAt Ellipsize { get; set; }
        public int MaxLines { get; private set; }
        public void SetMaxLines(int maxLines) => MaxLines = maxLines;
    }

    public class EditText : TextView { }
}
