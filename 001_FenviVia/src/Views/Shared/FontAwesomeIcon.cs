using Xamarin.Forms;

namespace FenviVia.Views.Shared
{
    /// <summary>
    /// A label drawn with the FontAwesome font; its Text is one of the Icon glyphs.
    /// </summary>
    public class FontAwesomeIcon : Label
    {
        public const string Typeface = "FontAwesome";

        public FontAwesomeIcon()
        {
            FontFamily = Typeface;
        }
    }
}
